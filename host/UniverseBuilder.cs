// Builds the star systems of scene 1 from the universe data file (host/universe.txt): one
// GameObject per system, star, planet and moon, in the child order Universe.LoadUniverse,
// SolarSystem, Star, Planet, SpaceObject.init and SpaceSurface.init read, with the SpaceObject
// and StarSystemObject inspector fields filled from the file. The file format is described at the
// top of universe.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class UniverseBuilder
{
    const double AU = 1.495978707e11;

    /// <summary>
    /// Adds the systems of the file under observableUniverse, after its SpaceshipList and
    /// GalaxyManager children, and returns their names in index order.
    /// </summary>
    public static List<string> Build(Transform observableUniverse, string file)
    {
        var names = new List<string>();
        // The orbit angles the scripts will make absolute (SpaceObject.init adds the parent's
        // absolute tilt to the inclination and the parent's absolute node to the node): kept per
        // body to turn the file's angles into the parent-relative ones init expects.
        var absTilt = new Dictionary<GameObject, double>();
        var absNode = new Dictionary<GameObject, double>();
        StarSystemObject system = null;
        GameObject systemObject = null, star = null, planet = null;
        string[] lines = File.ReadAllLines(file);
        for (int n = 0; n < lines.Length; n++)
        {
            string line = lines[n].Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string kind;
            Dictionary<string, string> f = Parse(line, out kind);
            switch (kind)
            {
                case "system":
                    systemObject = SceneBuilder.Add(f["name"], observableUniverse, typeof(SpaceObject), typeof(StarSystemObject));
                    systemObject.GetComponent<SpaceObject>().objectType = spaceObjectType.STAR_SYSTEM;
                    SetUrls(systemObject.GetComponent<SpaceObject>(), f);
                    system = systemObject.GetComponent<StarSystemObject>();
                    system.starClass = Str(f, "class");
                    system.distanceFromSun = (float)Num(f, "dist_ly");
                    system.rightAscension = (float)Num(f, "ra_deg");
                    system.declination = (float)Num(f, "dec_deg");
                    system.nplanets = 0;
                    Label(systemObject.transform);
                    absTilt[systemObject] = 0;
                    absNode[systemObject] = 0;
                    names.Add(f["name"]);
                    star = planet = null;
                    break;
                case "star":
                    star = Body(f, systemObject, spaceObjectType.STAR, absTilt, absNode);
                    system.nstars++;
                    planet = null;
                    break;
                case "planet":
                    spaceObjectType type = Str(f, "type") == "star" ? spaceObjectType.STAR : spaceObjectType.PLANET;
                    planet = Body(f, star, type, absTilt, absNode);
                    star.GetComponent<SpaceObject>().nChildren++;
                    break;
                case "moon":
                    Body(f, planet, spaceObjectType.SATELLITE, absTilt, absNode);
                    planet.GetComponent<SpaceObject>().nChildren++;
                    break;
            }
        }
        return names;
    }

    /// <summary>
    /// A star (c0 surface, c1 light, c2 label, c3 far flare, c4.. planets) or a planet or moon
    /// (c0 surface, c1 ring shadow when ringed, then label, far flare, moons).
    /// </summary>
    static GameObject Body(Dictionary<string, string> f, GameObject parent, spaceObjectType type,
        Dictionary<GameObject, double> absTilt, Dictionary<GameObject, double> absNode)
    {
        GameObject body = SceneBuilder.Add(f["name"], parent.transform, typeof(SpaceObject));
        SpaceObject so = body.GetComponent<SpaceObject>();
        so.objectType = type;
        so.starClass = Str(f, "class");
        so.irregular = Flag(f, "irregular");
        so.hasRings = Flag(f, "rings");

        // Angles: the file gives orbits in the system's reference plane (moons: to their planet's
        // equator unless ref=ecliptic); init wants them relative to the parent's tilt and node.
        double i = Num(f, "i", 0), node = Num(f, "node", 0), tilt = Num(f, "tilt", 0);
        bool systemPlane = type != spaceObjectType.SATELLITE || Str(f, "ref") == "ecliptic";
        double inclination = systemPlane ? i - absTilt[parent] : i;
        double ascendingNode = systemPlane ? node - absNode[parent] : node;
        so.inclination = inclination;
        so.longAscendingNode = ascendingNode;
        so.axialTilt = tilt;
        absTilt[body] = tilt + inclination + absTilt[parent];
        absNode[body] = ascendingNode + absNode[parent];
        so.argPeriapsis = Num(f, "peri", 0);
        // M is at J2000 (12:00); the scripts count from 2000-01-01 00:00: half a day of motion back.
        so.meanAnomaly2000 = Num(f, "M", 0) - 180.0 / Num(f, "period_d", double.PositiveInfinity);
        so.eccentricity = Num(f, "e", 0);
        so.semimajorAxis = f.ContainsKey("a_au") ? Num(f, "a_au") * AU : Num(f, "a_km", 0) * 1000.0;
        so.translationPeriod = Num(f, "period_d", 0);
        so.rotationPeriod = Num(f, "rot_d");

        // Stars keep solar units (init converts them); planets and moons take kg and m.
        if (type == spaceObjectType.STAR)
        {
            so.mass = (float)Num(f, "mass_sun");
            so.radius = (float)Num(f, "radius_sun");
        }
        else
        {
            so.mass = (float)Num(f, "mass_kg");
            so.radius = (float)(Num(f, "radius_km") * 1000.0);
        }
        so.albedo = (float)Num(f, "albedo", 0);
        so.surfaceTemperature = (float)Num(f, "temp_k");
        so.atmosphericPressure = (float)Num(f, "pressure_atm", 0);
        SetUrls(so, f);

        GameObject surface = SceneBuilder.Add("Surface", body.transform, typeof(SpaceSurface), typeof(SphereCollider), typeof(MeshRenderer));
        surface.GetComponent<SphereCollider>().radius = 1f;
        if (type == spaceObjectType.STAR)
        {
            body.AddComponent<LensFlare>();
            surface.AddComponent<SgtProminence>();
            surface.AddComponent<SgtCorona>();
            SceneBuilder.Add("SolarFlares", surface.transform, typeof(ParticleSystem));
            SceneBuilder.Add("Light", body.transform, typeof(Light));
        }
        else
        {
            // Atmosphere first, then clouds, the ring last (SpaceSurface counts them).
            if (so.hasAtmosphere())
            {
                SceneBuilder.Add("Atmosphere", surface.transform, typeof(SgtAtmosphere));
                if (Flag(f, "clouds")) SceneBuilder.Add("Clouds", surface.transform, typeof(SgtCloudsphere));
            }
            if (so.hasRings)
            {
                SceneBuilder.Add("Rings", surface.transform, typeof(SgtRing));
                SceneBuilder.Add("RingShadow", body.transform, typeof(SgtRingShadow));
            }
        }
        Label(body.transform);
        SceneBuilder.Add("FarFlare", body.transform, typeof(SpriteRenderer), typeof(FarFlareObject));
        return body;
    }

    static void Label(Transform body)
    {
        SceneBuilder.Add("Label", body, typeof(TextMesh), typeof(MeshRenderer), typeof(LabelObject));
    }

    static void SetUrls(SpaceObject so, Dictionary<string, string> f)
    {
        so.infoUrl = Str(f, "wiki");
        so.infoUrlNasa = Str(f, "nasa");
    }

    /// <summary>A line: its first word is the kind, then key=value words; quotes group spaces.</summary>
    static Dictionary<string, string> Parse(string line, out string kind)
    {
        var words = new List<string>();
        var word = new System.Text.StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line)
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (any) words.Add(word.ToString());
                word.Clear();
                any = false;
            }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        kind = words[0];
        var f = new Dictionary<string, string>();
        for (int k = 1; k < words.Count; k++)
        {
            int eq = words[k].IndexOf('=');
            f[words[k].Substring(0, eq)] = words[k].Substring(eq + 1);
        }
        return f;
    }

    static string Str(Dictionary<string, string> f, string key)
    {
        string value;
        return f.TryGetValue(key, out value) ? value : "";
    }

    static bool Flag(Dictionary<string, string> f, string key)
    {
        return Str(f, key) == "1";
    }

    /// <summary>A number; without a default the key is required.</summary>
    static double Num(Dictionary<string, string> f, string key, double? byDefault = null)
    {
        if (byDefault.HasValue && !f.ContainsKey(key)) return byDefault.Value;
        return double.Parse(f[key], CultureInfo.InvariantCulture);
    }
}
