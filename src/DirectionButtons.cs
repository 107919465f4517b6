/*
 * Drives the free-flight direction panel for the spaceship that the space camera follows. Each
 * frame, Update uses shared Globals flags and the ship's state to decide which of three child
 * groups is shown (current direction, direction picker, target-select button) and which icons
 * appear inside them. The public select methods write a direction into the ship's
 * freeFlightLockedDirection and clear Globals.directionSelection, so the next Update goes back to
 * showing the current direction. activateDirectionSelection and activateTargetSelection only raise
 * the shared flags that Update reads, and hiding the panel clears both flags again.
 */
using UnityEngine;

public class DirectionButtons : MonoBehaviour {

	/// <summary>
	/// These are the three top-level groups, children 0 to 2 of this object. Update shows at most
	/// one of the first two, and shows the target button only together with the current-direction
	/// group.
	/// </summary>
	private GameObject currentDirection;
	private GameObject directionSelection;
	private GameObject selectTarget;

	/// <summary>
	/// Icons inside the current-direction group. Start finds each one by a fixed child index, so
	/// reordering the children in the scene changes which icon each field refers to.
	/// </summary>
	private GameObject currDir_Clockwise;
	private GameObject currDir_Clockwise_Star;
	private GameObject currDir_CounterClockwise;
	private GameObject currDir_CounterClockwise_Star;
	private GameObject currDir_Outward;
	private GameObject currDir_Outward_Star;
	private GameObject currDir_Inward;
	private GameObject currDir_Inward_Star;
	private GameObject currDir_Backward;
	private GameObject currDir_Forward;
	private GameObject currDir_Locked;
	private GameObject currDir_Unlocked;
	private GameObject currDir_Normal;
	private GameObject currDir_Antinormal;

	/// <summary>
	/// Only these ten picker entries are toggled by Update. Any other children of the picker group
	/// keep whatever active state the scene gives them.
	/// </summary>
	private GameObject dirSel_Clockwise;
	private GameObject dirSel_Clockwise_Star;
	private GameObject dirSel_CounterClockwise;
	private GameObject dirSel_CounterClockwise_Star;
	private GameObject dirSel_Outward;
	private GameObject dirSel_Outward_Star;
	private GameObject dirSel_Inward;
	private GameObject dirSel_Inward_Star;
	private GameObject dirSel_Normal;
	private GameObject dirSel_Antinormal;

	// Use this for initialization
	void Start () 
	{
		// Every lookup assumes the hierarchy's child order. GetChild raises an error when the
		// index is past the child count, so a hierarchy with fewer children fails here in Start.
		currentDirection = transform.GetChild (0).gameObject;
		directionSelection = transform.GetChild (1).gameObject;
		selectTarget = transform.GetChild (2).gameObject;

		currDir_Clockwise = transform.GetChild (0).GetChild (0).gameObject;
		currDir_Clockwise_Star = transform.GetChild (0).GetChild (1).gameObject;
		currDir_CounterClockwise = transform.GetChild (0).GetChild (2).gameObject;
		currDir_CounterClockwise_Star = transform.GetChild (0).GetChild (3).gameObject;
		currDir_Outward = transform.GetChild (0).GetChild (4).gameObject;
		currDir_Outward_Star = transform.GetChild (0).GetChild (5).gameObject;
		currDir_Inward = transform.GetChild (0).GetChild (6).gameObject;
		currDir_Inward_Star = transform.GetChild (0).GetChild (7).gameObject;
		currDir_Backward = transform.GetChild (0).GetChild (8).gameObject;
		currDir_Forward = transform.GetChild (0).GetChild (9).gameObject;
		currDir_Locked = transform.GetChild (0).GetChild (10).gameObject;
		currDir_Unlocked = transform.GetChild (0).GetChild (11).gameObject;
		// Antinormal is child 12 and Normal is child 13, the reverse of the order in which the
		// fields are declared.
		currDir_Antinormal = transform.GetChild (0).GetChild (12).gameObject;
		currDir_Normal = transform.GetChild (0).GetChild (13).gameObject;

		dirSel_Clockwise = transform.GetChild (1).GetChild (0).gameObject;
		dirSel_Clockwise_Star = transform.GetChild (1).GetChild (1).gameObject;
		dirSel_CounterClockwise = transform.GetChild (1).GetChild (2).gameObject;
		dirSel_CounterClockwise_Star = transform.GetChild (1).GetChild (3).gameObject;
		dirSel_Outward = transform.GetChild (1).GetChild (4).gameObject;
		dirSel_Outward_Star = transform.GetChild (1).GetChild (5).gameObject;
		dirSel_Inward = transform.GetChild (1).GetChild (6).gameObject;
		dirSel_Inward_Star = transform.GetChild (1).GetChild (7).gameObject;
		// The picker uses the same indices as the current-direction group for these entries, and
		// its children 8 to 11 are not looked up.
		dirSel_Antinormal = transform.GetChild (1).GetChild (12).gameObject;
		dirSel_Normal = transform.GetChild (1).GetChild (13).gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The panel shows only when all of these hold: the camera target exists, cinematic mode is
		// not Full, the target is a spaceship with a non-null parentSpaceObject, and that ship is
		// in free-flight mode.
		bool visible = false;

		if (Universe.spaceCameraComponent.targetComponent != null && Globals.cinematicModeStatus != CinematicModeStatus.Full)
		{
			if (Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP && Universe.spaceCameraComponent.targetComponent.parentSpaceObject != null)
			{
				visible = Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightMode;
			}
		}

		if (visible)
		{
			// Any warp state other than Normal clears the picker flag every frame before it is
			// read, so the picker cannot stay open while warping.
			if (Globals.warpState != WarpState.Normal)
			{
				Globals.directionSelection = false;
			}

			// The clockwise and counterclockwise icons use their star variants when the ship's
			// current parent is orbital space or a star system.
			bool useStarIconClockwise = Universe.spaceCameraComponent.targetComponent.spaceshipObject.getParent ().objectType == spaceObjectType.ORBITAL_SPACE ||
				Universe.spaceCameraComponent.targetComponent.spaceshipObject.getParent ().objectType == spaceObjectType.STAR_SYSTEM;

			// The inward and outward icons choose their variant from the destination object's type
			// instead, so the two pairs can show different variants at the same time.
			bool useStatIconDestination = Universe.spaceCameraComponent.targetComponent.spaceshipObject.destinationObject.objectType == spaceObjectType.ORBITAL_SPACE || 
				Universe.spaceCameraComponent.targetComponent.spaceshipObject.destinationObject.objectType == spaceObjectType.STAR_SYSTEM;
			
			// Compared against a fixed threshold of 1.496e+14. Only the picker reads this value;
			// the current-direction icons ignore it.
			bool farFromParent = Universe.spaceCameraComponent.targetComponent.spaceshipObject.distanceFromParent > 1.496e+14f;

			// Target selection takes priority over the picker. While Globals.selectSpaceshipTarget
			// is set, all three groups are hidden, even if directionSelection is also true.
			if (Globals.selectSpaceshipTarget)
			{
				directionSelection.SetActive (false);
				currentDirection.SetActive (false);
				selectTarget.SetActive (false);
			}
			else if (Globals.directionSelection)
			{
				// Each clockwise pair shows at most one variant, and neither when
				// farFromParent is set.
				dirSel_Clockwise.SetActive (!useStarIconClockwise && !farFromParent);
				dirSel_Clockwise_Star.SetActive (useStarIconClockwise && !farFromParent);
				dirSel_CounterClockwise.SetActive (!useStarIconClockwise && !farFromParent);
				dirSel_CounterClockwise_Star.SetActive (useStarIconClockwise && !farFromParent);
				
				// Example: a star-system parent at distance 2e14 makes farFromParent true. The
				// picker then shows no clockwise, counterclockwise, normal or antinormal entry,
				// while inward and outward still show in the variant chosen by the destination
				// type.
				dirSel_Normal.SetActive (!farFromParent);
				dirSel_Antinormal.SetActive (!farFromParent);
				dirSel_Outward.SetActive (!useStatIconDestination);
				dirSel_Outward_Star.SetActive (useStatIconDestination);
				dirSel_Inward.SetActive (!useStatIconDestination);
				dirSel_Inward_Star.SetActive (useStatIconDestination);
				selectTarget.SetActive (false);
				currentDirection.SetActive (false);
				directionSelection.SetActive (true);
			}
			else
			{
				// Each listed direction sets exactly one flag. A FreeFlightDirection value not
				// listed in the switch leaves every flag false, and the group then shows no icon.
				bool showClockwise = false, showCounterClockwise = false;
				bool showInward = false, showOutward = false;
				bool showBackward = false, showForward = false, showLocked = false, showUnlocked = false, showNormal = false, showAntinormal = false;

                switch (Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection)
                {
                    case FreeFlightDirection.Unlocked:
                        showUnlocked = true;
                        break;
                    case FreeFlightDirection.CounterClockwise:
                        showCounterClockwise = true;
                        break;
                    case FreeFlightDirection.Clockwise:
                        showClockwise = true;
                        break;
                    case FreeFlightDirection.Forward:
                        showForward = true;
                        break;
                    case FreeFlightDirection.Backward:
                        showBackward = true;
                        break;
                    case FreeFlightDirection.Outward:
                        showOutward = true;
                        break;
                    case FreeFlightDirection.Inward:
                        showInward = true;
                        break;
                    case FreeFlightDirection.Locked:
                        showLocked = true;
                        break;
                    case FreeFlightDirection.Normal:
                        showNormal = true;
                        break;
                    case FreeFlightDirection.Antinormal:
                        showAntinormal = true;
                        break;
                }
	
				// Unlike the picker, this ignores farFromParent. For example, a ship locked to
				// Clockwise under a star system shows the star clockwise icon at any distance.
				currDir_Clockwise.SetActive (showClockwise && !useStarIconClockwise);
				currDir_Clockwise_Star.SetActive (showClockwise && useStarIconClockwise);
				currDir_CounterClockwise.SetActive (showCounterClockwise && !useStarIconClockwise);
				currDir_CounterClockwise_Star.SetActive (showCounterClockwise && useStarIconClockwise);
				currDir_Outward.SetActive (showOutward && !useStatIconDestination);
				currDir_Outward_Star.SetActive (showOutward && useStatIconDestination);
				currDir_Inward.SetActive (showInward && !useStatIconDestination);
				currDir_Inward_Star.SetActive (showInward && useStatIconDestination);
				currDir_Backward.SetActive (showBackward);
				currDir_Forward.SetActive (showForward);
				currDir_Locked.SetActive (showLocked);
				currDir_Unlocked.SetActive (showUnlocked);
				currDir_Normal.SetActive (showNormal);
				currDir_Antinormal.SetActive(showAntinormal);

				directionSelection.SetActive (false);
				currentDirection.SetActive (true);
				selectTarget.SetActive (true);
			}
		}
		else
		{
			// Hiding the panel also clears both selection flags. When the ship becomes eligible
			// again, the panel starts from the current-direction view.
			currentDirection.SetActive (false);
			directionSelection.SetActive (false);
			selectTarget.SetActive (false);
			Globals.directionSelection = false;
			Globals.selectSpaceshipTarget = false;
		}
	}

	/// <summary>
	/// This only sets the flag. The next Update shows the picker if the panel is visible and the
	/// warp state is Normal.
	/// </summary>
	public void activateDirectionSelection ()
	{
		Globals.directionSelection = true;
	}
	
	/// <summary>
	/// This only sets the flag. While the flag stays set, Update hides all three groups, until the
	/// panel stops being eligible and clears it.
	/// </summary>
	public void activateTargetSelection ()
	{
		Globals.selectSpaceshipTarget = true;
	}

	/// <summary>
	/// Each select method checks only that the camera target is a spaceship, not that it is in free
	/// flight. If the check fails, nothing changes and the picker stays open.
	/// </summary>
	public void selectDirectionForward ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Forward;
			Globals.directionSelection = false;
		}
	}

	public void selectDirectionBackward ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Backward;
			Globals.directionSelection = false;
		}
	}

	public void selectDirectionUnlocked ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Unlocked;
			Globals.directionSelection = false;
		}
	}
	
	public void selectDirectionLocked ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Locked;
			Globals.directionSelection = false;
		}
	}

	public void selectDirectionClockwise ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Clockwise;
			Globals.directionSelection = false;
		}
	}
	
	public void selectDirectionCounterClockwise ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.CounterClockwise;
			Globals.directionSelection = false;
		}
	}

	public void selectDirectionInward ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Inward;
			Globals.directionSelection = false;
		}
	}
	
	public void selectDirectionOutward ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Outward;
			Globals.directionSelection = false;
		}
	}

	/// <summary>
	/// Normal and Antinormal are written the same way as the other directions; no distance check is
	/// made here, even though farFromParent hides their picker entries.
	/// </summary>
	public void selectDirectionNormal ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Normal;
			Globals.directionSelection = false;
		}
	}
	
	public void selectDirectionAntinormal ()
	{
		if (Universe.spaceCameraComponent.targetComponent != null && Universe.spaceCameraComponent.targetComponent.objectType == spaceObjectType.SPACESHIP)
		{
            Universe.spaceCameraComponent.targetComponent.spaceshipObject.freeFlightLockedDirection = FreeFlightDirection.Antinormal;
			Globals.directionSelection = false;
		}
	}
}
