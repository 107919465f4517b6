/*
 * Fades the scene's background layers in and out according to how far the space camera is from its
 * target: the Milky Way skybox and plane, nearby stars, the local and Milky Way nebulae with the
 * nucleus, nearby galaxies, the Virgo supercluster and the outer superclusters. Start resolves
 * every layer from fixed child indices and hides the three group objects. Update reads the camera
 * distance, the brightest-object magnitude and the Doppler background color from Globals, and
 * recomputes only when one of them has changed. The distance falls into one band bounded by
 * Constants thresholds, and that band sets per-layer luminosities that drive the starfield radii
 * and each object's active state.
 */
using UnityEngine;

public class GalaxyManager : MonoBehaviour
{
    // MILK WAY
    private GameObject MilkyWaySkybox;
    private Material MilkyWayMaterial;
    private GameObject MilkyWayPlane;
    private Material MilkyWayPlaneMaterial;
    private Color backgroundColor = Color.white;
    /// <summary>
    /// Last magnitude read from Globals. Its starting value of 0 differs from the Globals default
    /// of 12, so the first in-range Update recomputes the illumination.
    /// </summary>
    private float brigtestObjectMagnitude = 0.0f;
    private float skyboxIllumination = 1.0f;
    
    private GameObject LocalNebula;
    private SgtNebulaStarfield LocalNebulaStarfield;
    private GameObject MilkyWayNebula;
    private SgtNebulaStarfield MilkyWayNebulaStarfield;
    private GameObject MilkyWayNucleus;
    private SgtNebulaStarfield MilkyWayNucleusStarfield;
    
    /// <summary>
    /// Last camera distance seen. It starts at 0, so the first Update flags a transform change for
    /// any nonzero distance.
    /// </summary>
    private double distanceFromTarget = 0.0;
    
    private GameObject NearbyStars;
    private SgtEllipticalStarfield NearbyStarfield;
    
    // VIRGO SUPERCLUSTER
    private GameObject NearbyGalaxies;
    private SgtEllipticalStarfield NearbyGalaxyfield;
    private GameObject VirgoSupercluster;
    private SgtEllipticalStarfield VirgoSuperclusterClouds;
    
    // OBSERVABLE UNIVERSE
    private GameObject Superclusters;
    private SgtEllipticalStarfield SuperclusterClouds;
    
    // GROUPS
    private GameObject MilkyWayGroup;
    private GameObject MilkyWayLabel;
    private GameObject VirgoSuperclusterGroup;
    private GameObject ObservableUniverseGroup;

    private Vector3 galaxySize = 10.0F * Vector3.one;
    
    /// <summary>
    /// Shared factor in the nearby-star and nebula radius formulas; those radii are also divided by
    /// the camera distance, so the sprites shrink as the camera moves away.
    /// </summary>
    private const float scaleCorrection = 1.06E-4f;

    // Start is called before the first frame update
    void Start()
    {
        // The groups and every layer are found by child index, so the scene hierarchy must keep
        // exactly this order and depth; a missing child makes GetChild throw.
        this.MilkyWayGroup = this.transform.GetChild(0).gameObject;
        this.VirgoSuperclusterGroup = this.transform.GetChild(1).gameObject;
        this.ObservableUniverseGroup = this.transform.GetChild(2).gameObject;
        
        this.NearbyStars = MilkyWayGroup.transform.GetChild(0).GetChild(0).gameObject;
        this.MilkyWaySkybox = MilkyWayGroup.transform.GetChild(0).GetChild(1).gameObject;
        this.MilkyWayPlane = MilkyWayGroup.transform.GetChild(0).GetChild(2).gameObject;
        this.LocalNebula = MilkyWayGroup.transform.GetChild(0).GetChild(3).gameObject;
        this.MilkyWayNebula = MilkyWayGroup.transform.GetChild(0).GetChild(4).gameObject;
        this.MilkyWayNucleus = MilkyWayGroup.transform.GetChild(0).GetChild(5).gameObject;
        this.MilkyWayLabel = MilkyWayGroup.transform.GetChild(1).gameObject;
        
        this.NearbyGalaxies = VirgoSuperclusterGroup.transform.GetChild(0).gameObject;
        this.VirgoSupercluster = VirgoSuperclusterGroup.transform.GetChild(1).gameObject;
        
        this.Superclusters = ObservableUniverseGroup.transform.GetChild(0).gameObject;
        
        // Renderer.material gives each renderer its own material instance, so the color and alpha
        // changes made in Update affect only these two objects.
        MilkyWayMaterial = MilkyWaySkybox.GetComponent<Renderer>().material;
        MilkyWayMaterial.color = backgroundColor;
        MilkyWayPlaneMaterial = MilkyWayPlane.GetComponent<Renderer>().material;
        MilkyWayPlaneMaterial.color = backgroundColor;

        LocalNebulaStarfield = LocalNebula.GetComponent<SgtNebulaStarfield>();
        MilkyWayNebulaStarfield = MilkyWayNebula.GetComponent<SgtNebulaStarfield>();
        NearbyStarfield = NearbyStars.GetComponent<SgtEllipticalStarfield>();
        MilkyWayNucleusStarfield = MilkyWayNucleus.GetComponent<SgtNebulaStarfield>();
        NearbyGalaxyfield = NearbyGalaxies.GetComponent<SgtEllipticalStarfield>();
        VirgoSuperclusterClouds = VirgoSupercluster.GetComponent<SgtEllipticalStarfield>();
        SuperclusterClouds = Superclusters.GetComponent<SgtEllipticalStarfield>();

        // All groups start hidden; Update switches them back on once a change is detected and the
        // computed luminosities call for them.
        this.MilkyWayGroup.SetActive(false);
        this.VirgoSuperclusterGroup.SetActive(false);
        this.ObservableUniverseGroup.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // A frame in which distance, magnitude and background color all match the cached values
        // does nothing.
        double distance = Universe.spaceCameraComponent.getDistaceFromTarget();
        bool updateTransform = false;
        
        if(distanceFromTarget != distance)
        {
            distanceFromTarget = distance;
            updateTransform = true;
        }
        
        bool updateLuminosity = false;
        bool updateColor = false;
        
        // Magnitude and color are tracked only below twice OrionSpiralArm. Farther out, only
        // distance changes trigger an update, and the cached illumination and color are reused.
        if(distanceFromTarget < Constants.OrionSpiralArm * 2.0)
        {
            if(Globals.brigtestObjectMagnitude != brigtestObjectMagnitude)
            {
                brigtestObjectMagnitude = Globals.brigtestObjectMagnitude;
                
                // Maps apparent magnitude m to 1 + m/40, then clamps to 0..1. For example, m =
                // -26.74 gives about 0.33, m = 0 gives 1, and the default 12 gives 1.3, clamped to
                // 1; a brighter object in view therefore dims the background.
                skyboxIllumination = 1.0f - (brigtestObjectMagnitude / -40.0f);
                skyboxIllumination = Mathf.Max(0.0f, skyboxIllumination);
                skyboxIllumination = Mathf.Min(1.0f, skyboxIllumination);
                
                updateLuminosity = true;
            }

            if(Globals.backgroundDopplerColor != backgroundColor)
            {
                backgroundColor = Globals.backgroundDopplerColor;
                updateColor = true;
            }
        }

        if(updateTransform || updateLuminosity || updateColor)
        {
            // These defaults leave the skybox fully opaque and every other layer off, which is
            // what stays in effect when the distance is below InterstellarSpace.
            float nebulaCloudLayer = 1.0f;
            float milkyWayLuminosity = 0.0f, localNebulaLuminosity = 0.0f,
                milkywayNebulaLuminosity = 0.0f, milkywayNucleusLuminosity = 0.0f,
                nearbyGalaxiesLuminosity = 0.0f, virgoSuperclusterLuminosity = 0.0f,
                superclustersLuminosity = 0.0f;
            
            // POSITION
            transform.localPosition = Universe.solarSystems[0].barycenter.transform.localPosition;
            
            // LUMINOSITY AND DENSITY
            if(distanceFromTarget >= Constants.InterstellarSpace)
            {
                // Nearby stars appear only beyond LocalInterstellarCloud and ramp linearly to full
                // illumination at twice that distance; at 1.5 times it, for example, they get half
                // of skyboxIllumination.
                if(distanceFromTarget < Constants.InterstellarNeighborhood)
                {
                    if(distanceFromTarget > Constants.LocalInterstellarCloud)
                    {
                        milkyWayLuminosity = skyboxIllumination;   
                        
                        if(distanceFromTarget < Constants.LocalInterstellarCloud * 2.0)
                        {
                            milkyWayLuminosity = milkyWayLuminosity * (float) ((distanceFromTarget - Constants.LocalInterstellarCloud) /
                                                                                     Constants.LocalInterstellarCloud);
                        }
                    }
                }
                else if(distanceFromTarget < Constants.OrionSpiralArm * 2.0)
                {
                    // Skybox opacity falls linearly from 1 at InterstellarNeighborhood to 0 at
                    // InterstellarNeighborhood plus IntergalacticSpace. At d = OrionSpiralArm it
                    // is 1 - 2.838E+19 / 2.838E+20 = 0.9.
                    nebulaCloudLayer = (float) (1.0 - ((distanceFromTarget - Constants.InterstellarNeighborhood) / Constants.IntergalacticSpace));
                    
                    if(nebulaCloudLayer < 0.0f)
                    {
                        nebulaCloudLayer = 0.0f;
                    }
                    
                    // Below OrionSpiralArm the local nebula ramps up as d / OrionSpiralArm,
                    // alongside the nearby stars. Above it, the local nebula ramps back down to 0
                    // at twice that distance while the Milky Way nebula grows as 5d /
                    // IntergalacticSpace, which is about 0.67 at OrionSpiralArm and 1.33 at the
                    // band's end.
                    if(distanceFromTarget < Constants.OrionSpiralArm)
                    {
                        localNebulaLuminosity = (float) (distanceFromTarget / Constants.OrionSpiralArm);
                        milkyWayLuminosity = skyboxIllumination;
                    }
                    else
                    {
                        localNebulaLuminosity = 1.0f - (float) ((distanceFromTarget - Constants.OrionSpiralArm) / Constants.OrionSpiralArm);
                        milkywayNebulaLuminosity = (float) (5.0 * distanceFromTarget / Constants.IntergalacticSpace);
                    }
                }
                else if(distanceFromTarget < Constants.IntergalacticSpace * 10.0)
                {
                    nebulaCloudLayer = (float) (1.0 - ((distanceFromTarget - Constants.InterstellarNeighborhood) / Constants.IntergalacticSpace));
                    
                    if(nebulaCloudLayer < 0.0f)
                    {
                        nebulaCloudLayer = 0.0f;
                    }
                    
                    milkywayNebulaLuminosity = 0.0f;
                    
                    if(distanceFromTarget < Constants.OrionSpiralArm * 1.5)
                    {
                        milkywayNebulaLuminosity = (float) (5.0 * distanceFromTarget / Constants.IntergalacticSpace);
                    }
                    else
                    {
                        // Fades the Milky Way nebula to 0 at ten times IntergalacticSpace; at this
                        // band's start, twice OrionSpiralArm, the value is about 1.08.
                        milkywayNebulaLuminosity = 1.0f - (float) ((distanceFromTarget - Constants.IntergalacticSpace) / (Constants.IntergalacticSpace * 9.0));
                    }
                }
                else if(distanceFromTarget < Constants.ExtragalacticSpace)
                {
                    nebulaCloudLayer = 0.0f;
                    // Rises from about 0.3 at the band's start (ten times IntergalacticSpace) to 1
                    // at ExtragalacticSpace.
                    nearbyGalaxiesLuminosity = (float) (distanceFromTarget / Constants.ExtragalacticSpace);
                }
                else if(distanceFromTarget < Constants.SuperClusterSpace)
                {
                    nebulaCloudLayer = 0.0f;
                    nearbyGalaxiesLuminosity = 1.0f;
                }
                else if(distanceFromTarget < Constants.SuperClusterSpace * 2.0)
                {
                    nebulaCloudLayer = 0.0f;
                    // Cross-fade: across this band nearby galaxies go from 1 to 0 while the Virgo
                    // supercluster goes from 0 to 1, and the two always sum to 1.
                    nearbyGalaxiesLuminosity = 1.0f - (float) ((distanceFromTarget - Constants.SuperClusterSpace) / Constants.SuperClusterSpace);
                    virgoSuperclusterLuminosity = 1.0f - (float) nearbyGalaxiesLuminosity;
                }
                else
                {
                    nebulaCloudLayer = 0.0f;
                    virgoSuperclusterLuminosity = 1.0f;
                    // Superclusters ramp from 0 at twice SuperClusterSpace to full at 4.73E+24
                    // beyond that point, capped at 1.
                    superclustersLuminosity = Mathf.Min(1.0f, (float) ((distanceFromTarget - Constants.SuperClusterSpace * 2.0) / 4.7303651640382314E+24));
                }
            }
            
            // SKYBOX
            if(nebulaCloudLayer > 0.0f)
            {
                MilkyWaySkybox.SetActive(true);
                backgroundColor = Globals.backgroundDopplerColor;
                backgroundColor.a = nebulaCloudLayer;
                MilkyWayMaterial.color = backgroundColor * skyboxIllumination;
                
                if(nebulaCloudLayer < 1.0f)
                {
                    Color milkyWayPlaneColor = Color.white;
                    milkyWayPlaneColor.a = 1.0f - nebulaCloudLayer;
                    MilkyWayPlaneMaterial.color = milkyWayPlaneColor;
                    MilkyWayPlane.SetActive(true);
                }
                else
                {
                    MilkyWayPlane.SetActive(false);
                }
            }
            else
            {
                // Once the skybox is gone, the plane stays on at full opacity.
                MilkyWayPlaneMaterial.color = Color.white;
                MilkyWaySkybox.SetActive(false);
                MilkyWayPlane.SetActive(true);
            }

            // NEARBY STARS
            if(milkyWayLuminosity > 0.0f && Globals.config_stars)
            {
                NearbyStarfield.StarRadiusMax = scaleCorrection * milkyWayLuminosity * 25.0f / (float) distanceFromTarget;
                // The minimum is a tenth of the maximum.
                NearbyStarfield.StarRadiusMin = NearbyStarfield.StarRadiusMax / 10.0f;
                NearbyStarfield.UpdateMeshesAndModels();
                
                NearbyStars.SetActive(true);
            }
            else
            {
                NearbyStars.SetActive(false);
            }

            // LOCAL NEBULA
            if (localNebulaLuminosity > 0.0f && Globals.config_clouds)
            {
                LocalNebulaStarfield.StarRadiusMax = scaleCorrection * localNebulaLuminosity * 1000.0f / (float) distanceFromTarget;
                LocalNebulaStarfield.UpdateMeshesAndModels();
                
                LocalNebula.SetActive(true);
            }
            else
            {
                LocalNebula.SetActive(false);
            }

            // MILKY WAY NEBULA
            if(milkywayNebulaLuminosity > 0.0f && Globals.config_clouds)
            {
                MilkyWayNebulaStarfield.StarRadiusMax = scaleCorrection * milkywayNebulaLuminosity * 400.0f / (float) distanceFromTarget;
                MilkyWayNebulaStarfield.UpdateMeshesAndModels();
                
                MilkyWayNebula.SetActive(true);
                
                // The nucleus shares the nebula's switch and is sized at 120 times the nebula's
                // maximum radius.
                MilkyWayNucleusStarfield.StarRadiusMax = 120.0f * MilkyWayNebulaStarfield.StarRadiusMax;
                MilkyWayNucleusStarfield.UpdateMeshesAndModels();
                
                MilkyWayNucleus.SetActive(true);
            }
            else
            {
                MilkyWayNebula.SetActive(false);
                MilkyWayNucleus.SetActive(false);
            }

            // NEARBY GALAXIES
            if (nearbyGalaxiesLuminosity > 0.0f && Globals.config_galaxies)
            {
                NearbyGalaxyfield.StarRadiusMax = 4.24E-3f * nearbyGalaxiesLuminosity / (float) distanceFromTarget;
                // As with the nearby stars, the minimum is a tenth of the maximum.
                NearbyGalaxyfield.StarRadiusMin = NearbyGalaxyfield.StarRadiusMax / 10.0f;
                NearbyGalaxyfield.UpdateMeshesAndModels();
                
                NearbyGalaxies.SetActive(true);
            }
            else
            {
                NearbyGalaxies.SetActive(false);
            }

            // VIRGO SUPERCLUSTER
            if(virgoSuperclusterLuminosity > 0.0f && Globals.config_galaxies)
            {
                VirgoSuperclusterClouds.StarRadiusMax = 1.06f * virgoSuperclusterLuminosity / (float) distanceFromTarget;
                VirgoSuperclusterClouds.UpdateMeshesAndModels();
                
                VirgoSupercluster.SetActive(true);
            }
            else
            {
                VirgoSupercluster.SetActive(false);
            }

            // OBSERVABLE UNIVERSE
            if (superclustersLuminosity > 0.0f && Globals.config_galaxies)
            {
                SuperclusterClouds.StarRadiusMax = 0.0318f * superclustersLuminosity / (float) distanceFromTarget;
                SuperclusterClouds.UpdateMeshesAndModels();
                
                Superclusters.SetActive(true);
                ObservableUniverseGroup.SetActive(true);
            }
            else
            {
                // MilkyWayGroup is switched on whenever the supercluster layer is off; nothing in
                // this method switches it off.
                Superclusters.SetActive(false);
                ObservableUniverseGroup.SetActive(false);
                MilkyWayGroup.SetActive(true);
            }
            
            // VIRGO SUPERCLUSTER GROUP
            if ((NearbyGalaxies.activeSelf || VirgoSupercluster.activeSelf) && Globals.config_galaxies)
            {
                VirgoSuperclusterGroup.SetActive(true);
            }
            else
            {
                VirgoSuperclusterGroup.SetActive(false);
            }
        }
    }
}
