/*
 * Drives the player character through an elevator puzzle. Each tap that hits a collider while the
 * camera is inside first spends a try, taken from the level's own count or else from a shared
 * pool, and then acts on the tapped object: it opens a broken elevator, sends the player through a
 * pair of linked secret doors, or walks the player into an elevator bound for another floor.
 * Movement runs as chains of coroutines (WalkToPoint → MoveOutIn → WalkOutOfElevator, or
 * moveOnStairs → MoveOutInStairs), while Update moves Player toward the shared pointToReach
 * whenever walkToPoint is set. canClick is cleared when an action starts and set again when its
 * chain or door lerp finishes. Arriving on floor 0 starts a walk out of the building, which
 * records completion and the best try count in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so scripts that read it in their Start or later get the most recently
    /// woken PlayerController.
    /// </summary>
    public static PlayerController thisInstance;

    public float animationSpeed = 3;
    public EllipsoidParticleEmitter gunSmoke;
    /// <summary>
    /// While this flag, walkOutOfBuilding or playingHappyAnimation is true, Update moves Player
    /// toward pointToReach at 2.5 units per second.
    /// </summary>
    public bool walkToPoint;
    /// <summary>
    /// Gates tap handling in Update. A tap that starts an action clears it, and the end of that
    /// action's door lerp or coroutine chain sets it again.
    /// </summary>
    public bool canClick;
    public Transform Player;
    /// <summary>
    /// The current movement target, shared by Update and every coroutine. The coroutines swap it
    /// and then poll for Player.position to equal it exactly. That works because MoveTowards lands
    /// exactly on the target once the remaining distance fits in one frame's step.
    /// </summary>
    public Transform pointToReach;
    public Transform nextFloorPointToReach;
    public GameObject pistolToHide;
    public GameObject pistolToShoot;
    public GameObject[] muzzleFlash;
    public AnimationClip[] listAnimations;
    public Transform animateablePlayer;
    /// <summary>
    /// Index 0 ("Pissed") is used only by playAngryAnimation. WaitForImpatientAnimation draws only
    /// indices 1 and 2.
    /// </summary>
    private string[] impatientAnimations;
    private bool isImpatient;

    /// <summary>
    /// Each flag makes Update run one door lerp per frame. All four share lerpStep and the door
    /// fields below, so two of them running at once would fight over the same values.
    /// </summary>
    public bool openDoors, closeDoors, openBrokenDoors, closeBrokenDoors;
    /// <summary>
    /// Starts at 0 and grows by Time.deltaTime each frame. A door lerp stops once it reaches 1, so
    /// each door motion lasts about one second.
    /// </summary>
    private float lerpStep;
    public Vector3 initialLeftPos, initialRightPos, openedLeftPos, openedRightPos;
    public Transform leftDoor;
    public Transform rightDoor;


    [SerializeField]
    private GameObject skater;
    /// <summary>
    /// The elevator where the skater was spawned. The Broken and default tap cases ignore it until
    /// a completed elevator ride resets it to null.
    /// </summary>
    public GameObject blockedElevator;
    private GameObject currentBrokenElevator;

    /// <summary>
    /// The secret door the player tapped. exitDoor holds its partner, where the player comes out.
    /// </summary>
    private GameObject enterDoor;
    private GameObject exitDoor;
    /// <summary>
    /// The player's floor for secret-door checks, elevator plates and helper lookup. It is set to
    /// the destination at tap time, before the walk or ride begins.
    /// </summary>
    private int currentFloor;
    private bool walkOutOfBuilding;
    private GameObject walkTarget;
    private LTSpline spline;
    /// <summary>
    /// Only indices 0, 2 and 3 are used, by the walk out of the building, so the array needs at
    /// least four entries.
    /// </summary>
    [SerializeField]
    private GameObject[] waypoints;

    //AUD
    [SerializeField]
    private AudioSource musicAudioSource;
    [SerializeField]
    private AudioSource sfxAudioSource;
    [SerializeField]
    private AudioClip doorBell;
    [SerializeField]
    private AudioClip humanCheer;
    [SerializeField]
    private AudioClip humanSad;
    [SerializeField]
    private AudioClip comeOn;
    [SerializeField]
    private AudioClip angrySound;
    [SerializeField]
    private AudioClip elevatorDoorSound;
    [SerializeField]
    private AudioClip gunSound;
    [SerializeField]
    private AudioClip laughSound;


    /// <summary>
    /// Mirrors whether the "GunPurchased" PlayerPrefs key exists; Start sets it.
    /// </summary>
    public static bool gunPurchased;
    public static bool showShootButton;
    /// <summary>
    /// A request flag. Update consumes it by clearing it and rebuilding the elevator list once.
    /// </summary>
    public static bool mustUpdateElevators;

    public bool canShowElevatorPlates;
    private bool playingHappyAnimation;
    /// <summary>
    /// When set, Update starts PlayShootingAnimation on a frame where an idle-type animation is
    /// playing. The coroutine clears it after the Shoot clip finishes.
    /// </summary>
    public bool playingShootingAnimation;

    /// <summary>
    /// Refreshed after each arrival. It holds the last maid on the current floor, then the last
    /// security guard there if any, so a guard takes precedence over a maid.
    /// </summary>
    public GameObject helperCharacter;
    private bool foundMaid;

    private void Awake()
    {
        thisInstance = this;
    }

    void Start()
    {
        // getElevators and the secret-door check compare against this value, so it acts as the
        // starting floor for both.
        currentFloor = 20;
        impatientAnimations = new string[] { "Pissed", "Impatient", "Wave" };
        animateablePlayer.GetComponent<Animation>()["Walk"].speed = 2.5f;

        canClick = true;
        isImpatient = false;
        canShowElevatorPlates = false;
        playingHappyAnimation = false;
        playingShootingAnimation = false;
        foundMaid = false;

        openDoors = false;
        closeDoors = false;
        openBrokenDoors = false;
        closeBrokenDoors = false;
        lerpStep = 0;

        mustUpdateElevators = false;

        showShootButton = false;

        // Only the presence of the key is checked, not its value. With a purchased gun the
        // holstered pistol shows, and the shooting pistol stays hidden until PlayShootingAnimation
        // swaps them.
        if (PlayerPrefs.HasKey("GunPurchased"))
        {
            gunPurchased = true;

            pistolToHide.SetActive(true);
            pistolToShoot.SetActive(false);
        }
        else
        {
            gunPurchased = false;

            pistolToHide.SetActive(false);
            pistolToShoot.SetActive(false);
        }

        // Started by name so the string-based StopCoroutine calls can stop it later; a coroutine
        // started from an IEnumerator could not be stopped by name.
        StartCoroutine("WaitForImpatientAnimation");
    }

    /// <summary>
    /// Replaces MainMenu's plate-holder list with a new one holding every Elevator-tagged object
    /// whose LevelGenerator floor equals currentFloor. The list is empty if none match. Every
    /// Elevator-tagged object needs a LevelGenerator, because the component is used without a
    /// check.
    /// </summary>
    void getElevators()
    {
        var elevators = GameObject.FindGameObjectsWithTag("Elevator");
        GetComponent<MainMenu>().elevatorPlateHolders = new List<GameObject>();

        foreach (GameObject elevator in elevators)
        {
            if (elevator.GetComponent<LevelGenerator>().floor == currentFloor)
            {
                GetComponent<MainMenu>().elevatorPlateHolders.Add(elevator);
            }
        }
    }

    void Update()
    {
        if (mustUpdateElevators)
        {
            mustUpdateElevators = false;
            getElevators();
        }

        // Taps and door lerps run only while CameraMover reports the camera inside. The walking
        // block further down runs regardless.
        if (Camera.main.GetComponent<CameraMover>().inside)
        {
            // GetMouseButtonDown is true only in the frame the press begins, so a held press spends
            // one try; canClick being cleared by an accepted action keeps taps out during it.
            if (Input.GetMouseButtonDown(0) && canClick && Time.timeScale > 0)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit))
                {
                    bool tapAccepted = false;

                    // Example: with 2 level tries left, a tap leaves 1 and saves it under
                    // TriesPerLevel plus the level index. At 0, the shared TotalTries pool pays
                    // instead. With both at 0, nothing moves and activeMenu is set to 8. TriesUsed
                    // counts both kinds and later feeds Best.
                    if (Generator3.triesPerLevel[Generator3.levelIndex] > 0)
                    {
                        tapAccepted = true;

                        Generator3.triesPerLevel[Generator3.levelIndex]--;
                        PlayerPrefs.SetInt("TriesPerLevel" + Generator3.levelIndex, Generator3.triesPerLevel[Generator3.levelIndex]);

                        PlayerPrefs.SetInt("TriesUsed" + Generator3.levelIndex, PlayerPrefs.GetInt("TriesUsed" + Generator3.levelIndex, 0) + 1);
                    }
                    else if (Generator3.totalTries > 0)
                    {
                        tapAccepted = true;

                        Generator3.totalTries--;
                        PlayerPrefs.SetInt("TotalTries", Generator3.totalTries);

                        PlayerPrefs.SetInt("TriesUsed" + Generator3.levelIndex, PlayerPrefs.GetInt("TriesUsed" + Generator3.levelIndex, 0) + 1);
                    }
                    else
                    {
                        Camera.main.GetComponent<MainMenu>().activeMenu = 8;
                    }

                    // The try is spent before the tag and floor checks below, so a tap whose
                    // conditions fail still costs one.
                    if (tapAccepted)
                    {
                        switch (hit.transform.tag)
                        {
                            case "Broken":

                                // Acts only on the camera's current floor, never on the blocked
                                // elevator, and only while the doors are shut. Setting doorsOpened
                                // makes a second tap on the same elevator do nothing. The door
                                // transforms and positions are copied here for
                                // openBrokenElevatorDoors, which restores canClick after about a
                                // second.
                                if (hit.transform.GetComponent<LevelGenerator>().floor == transform.GetComponent<CameraMover>().currentFloor && hit.transform.gameObject != blockedElevator && !hit.transform.GetComponent<LevelGenerator>().doorsOpened)
                                {
                                    canClick = false;

                                    sfxAudioSource.PlayOneShot(elevatorDoorSound);

                                    leftDoor = hit.transform.GetComponent<LevelGenerator>().leftDoor;
                                    rightDoor = hit.transform.GetComponent<LevelGenerator>().rightDoor;
                                    initialLeftPos = hit.transform.GetComponent<LevelGenerator>().initialLeftPos;
                                    initialRightPos = hit.transform.GetComponent<LevelGenerator>().initialRightPos;
                                    openedLeftPos = hit.transform.GetComponent<LevelGenerator>().openedLeftPos;
                                    openedRightPos = hit.transform.GetComponent<LevelGenerator>().openedRightPos;
                                    hit.transform.GetComponent<LevelGenerator>().outOfOrderObject.SetActive(true);

                                    hit.transform.GetComponent<LevelGenerator>().doorsOpened = true;
                                    openBrokenDoors = true;
                                }
                                break;

                            case "SecretDoor":

                                // Compared against this component's currentFloor, unlike the
                                // elevator cases, which use CameraMover's floor.
                                if (hit.transform.gameObject.GetComponent<SecretDoorController>().floor == currentFloor)
                                {
                                    canClick = false;
                                    isImpatient = false;

                                    pointToReach = hit.transform.FindChild("PointOutside").transform;

                                    enterDoor = hit.transform.gameObject;

                                    // The two secret doors are linked: tapping either one makes
                                    // the other the exit. currentFloor jumps to the exit door's
                                    // floor straight away, before the walk.
                                    if (hit.transform.gameObject == Generator3.secretDoor1)
                                    {
                                        exitDoor = Generator3.secretDoor2;
                                        currentFloor = Generator3.secretDoor2.GetComponent<SecretDoorController>().floor;
                                    }
                                    else
                                    {
                                        exitDoor = Generator3.secretDoor1;
                                        currentFloor = Generator3.secretDoor1.GetComponent<SecretDoorController>().floor;
                                    }

                                    Player.LookAt(pointToReach);
                                    walkToPoint = true;

                                    // moveOnStairs only waits for arrival. The moving itself
                                    // happens in Update because walkToPoint was just set.
                                    StartCoroutine(moveOnStairs());
                                }

                                break;

                            default:

                                // Any other tag is treated as an elevator, and LevelGenerator is
                                // fetched without a null check.
                                if (hit.transform.GetComponent<LevelGenerator>().floor == transform.GetComponent<CameraMover>().currentFloor && hit.transform.gameObject != blockedElevator)
                                {
                                    canClick = false;
                                    isImpatient = false;

                                    pointToReach = hit.transform.GetComponent<LevelGenerator>().liftWaypoint.transform;
                                    nextFloorPointToReach = hit.transform.GetComponent<LevelGenerator>().nextWaypoint.transform;
                                    // nextWaypoint is the child of the destination elevator's
                                    // entrance, so the elevator is two parents up.
                                    nextFloorPointToReach.parent.parent.GetComponent<LevelGenerator>().doorsOpened = false;

                                    // Resets the destination elevator before the ride: its doors
                                    // are marked closed, any out-of-order sign is hidden, and its
                                    // own door close is restarted from lerpTime 0.
                                    if (nextFloorPointToReach.parent.parent.GetComponent<LevelGenerator>().outOfOrderObject != null)
                                    {
                                        nextFloorPointToReach.parent.parent.GetComponent<LevelGenerator>().outOfOrderObject.SetActive(false);

                                        nextFloorPointToReach.parent.parent.GetComponent<LevelGenerator>().lerpTime = 0;
                                        nextFloorPointToReach.parent.parent.GetComponent<LevelGenerator>().closeDoors = true;
                                    }
                                    if (nextFloorPointToReach.parent.parent.FindChild("OUT_of_order(Clone)"))
                                    {
                                        currentBrokenElevator = nextFloorPointToReach.parent.parent.FindChild("OUT_of_order(Clone)").gameObject;
                                        currentBrokenElevator.SetActive(false);
                                    }

                                    sfxAudioSource.PlayOneShot(elevatorDoorSound);

                                    hit.transform.GetComponent<LevelGenerator>().lerpTime = 0;

                                    // Random.Range(0, 10) returns 0 to 9, so about one tap in ten
                                    // sends a skater when the floor has more than one free
                                    // elevator. The count drops by one each time, so a floor with
                                    // 2 free elevators gets at most one skater. The player does
                                    // not move, and canClick stays false. openDoorsForSkater never
                                    // restores it; only closeDoorsForSkater does.
                                    int randomNumber = UnityEngine.Random.Range(0, 10);
                                    if (randomNumber == 0 && Generator3.freeElevators[transform.GetComponent<CameraMover>().currentFloor] > 1)
                                    {
                                        Generator3.freeElevators[transform.GetComponent<CameraMover>().currentFloor]--;

                                        leftDoor = hit.transform.GetComponent<LevelGenerator>().leftDoor;
                                        rightDoor = hit.transform.GetComponent<LevelGenerator>().rightDoor;
                                        initialLeftPos = hit.transform.GetComponent<LevelGenerator>().initialLeftPos;
                                        initialRightPos = hit.transform.GetComponent<LevelGenerator>().initialRightPos;
                                        openedLeftPos = hit.transform.GetComponent<LevelGenerator>().openedLeftPos;
                                        openedRightPos = hit.transform.GetComponent<LevelGenerator>().openedRightPos;

                                        openDoors = true;

                                        Instantiate(skater, new Vector3(-12f, Player.transform.position.y, Player.transform.position.z), Quaternion.identity);

                                        blockedElevator = hit.transform.gameObject;

                                        //play angry animation after 3 seconds
                                        StartCoroutine("playAngryAnimation");
                                    }
                                    else
                                    {
                                        // The destination floor is stored now. WalkToPoint
                                        // receives it as well and passes it on to the camera move.
                                        currentFloor = hit.transform.GetComponent<LevelGenerator>().nextFloor;
                                        Player.LookAt(pointToReach);
                                        hit.transform.GetComponent<LevelGenerator>().canShowLiftNumber = true;
                                        // The straight-line distance sets how long WalkToPoint
                                        // walks before turning, and how long the elevator keeps
                                        // its doors open.
                                        StartCoroutine(WalkToPoint(Vector3.Distance(Player.position, pointToReach.position), hit.transform.GetComponent<LevelGenerator>().nextFloor, hit.transform.GetComponent<LevelGenerator>()));
                                        hit.transform.GetComponent<LevelGenerator>().saveLiftState = true;
                                        blockedElevator = null;

                                        // The idle timer is stopped for the ride.
                                        // WalkOutOfElevator restarts it on arrival, except on
                                        // floor 0.
                                        StopCoroutine("WaitForImpatientAnimation");
                                    }
                                }

                                break;
                        }
                    }
                }
            }

            if (openDoors)
            {
                openDoorsForSkater();
            }

            if (closeDoors)
            {
                closeDoorsForSkater();
            }

            if (openBrokenDoors)
            {
                openBrokenElevatorDoors();
            }

            if (closeBrokenDoors)
            {
                closeBrokenElevatorDoors();
            }
        }

        // Shared walking step for every coroutine and for the walk out of the building. During the
        // happy animation, Player keeps moving but Walk is not forced, so Joy is not interrupted.
        if (walkToPoint || walkOutOfBuilding || playingHappyAnimation)
        {
            if (!animateablePlayer.GetComponent<Animation>().IsPlaying("Walk") && !playingHappyAnimation)
            {
                animateablePlayer.GetComponent<Animation>().Play("Walk");
            }

            // At 2.5 units per second, MoveTowards never overshoots. This is what makes the exact
            // position comparisons here and in the coroutines work.
            Player.position = Vector3.MoveTowards(Player.position, pointToReach.transform.position, 2.5f * Time.deltaTime);

            // The walk out of the building goes to waypoint 2 and then turns toward waypoint 3.
            if (walkOutOfBuilding && Player.transform.position == pointToReach.position && pointToReach == waypoints[2].transform)
            {
                pointToReach = waypoints[3].transform;
                Player.LookAt(pointToReach);
            }
            // Within 4 units of waypoint 3, this object is parented to Player so it follows the
            // final steps, and the building facade is shown. This repeats on every frame inside
            // that range.
            if (walkOutOfBuilding && pointToReach == waypoints[3].transform && Vector3.Distance(Player.transform.position, pointToReach.position) <= 4)
            {
                transform.parent = Player.transform;
                Camera.main.GetComponent<CameraMover>().fatadaBloc.SetActive(true);
            }

            // Arrival at the last waypoint unlocks the next level and marks this one finished.
            // Best keeps the lower try count: TriesUsed 5 against Best 7 stores 5, while against
            // Best 3 it leaves 3. Clearing walkOutOfBuilding makes this run once.
            // playingHappyAnimation keeps the block active until Joy ends.
            if (walkOutOfBuilding && Player.transform.position == pointToReach.position && pointToReach == waypoints[3].transform)
            {
                playingHappyAnimation = true;
                StartCoroutine("playHappyAnimation");

                PlayerPrefs.SetInt("Level" + (Generator3.levelIndex + 1) + "Locked", 0);
                PlayerPrefs.SetInt("FinishedLevel" + Generator3.levelIndex, 1);

                if (!PlayerPrefs.HasKey("Best" + Generator3.levelIndex))
                {
                    PlayerPrefs.SetInt("Best" + Generator3.levelIndex, PlayerPrefs.GetInt("TriesUsed" + Generator3.levelIndex));
                }
                else
                {
                    if (PlayerPrefs.GetInt("TriesUsed" + Generator3.levelIndex) < PlayerPrefs.GetInt("Best" + Generator3.levelIndex))
                    {
                        PlayerPrefs.SetInt("Best" + Generator3.levelIndex, PlayerPrefs.GetInt("TriesUsed" + Generator3.levelIndex));
                    }
                }

                walkOutOfBuilding = false;
            }
        }
        else if (!animateablePlayer.GetComponent<Animation>().IsPlaying("Idle") && !isImpatient && !playingShootingAnimation)
        {
            animateablePlayer.GetComponent<Animation>().Play("Idle");
        }

        // A pending shot starts only from Idle or one of the three impatient animations, never
        // during Walk or Joy.
        if ((animateablePlayer.GetComponent<Animation>().IsPlaying("Idle") || animateablePlayer.GetComponent<Animation>().IsPlaying("Wave") || animateablePlayer.GetComponent<Animation>().IsPlaying("Impatient") || animateablePlayer.GetComponent<Animation>().IsPlaying("Pissed")))
        {
            if (playingShootingAnimation)
            {
                StartCoroutine(PlayShootingAnimation());
            }
        }
    }

    /// <summary>
    /// Swaps the holstered pistol for the firing one and crossfades to Shoot while GunFX times the
    /// effects in parallel. After the Shoot clip's length, it swaps the pistols back. The laugh
    /// plays only if the sfx source has no clip playing.
    /// </summary>
    IEnumerator PlayShootingAnimation()
    {
        pistolToHide.SetActive(false);
        pistolToShoot.SetActive(true);

        animateablePlayer.GetComponent<Animation>().CrossFade("Shoot");
        StartCoroutine(GunFX());

        yield return new WaitForSeconds(animateablePlayer.GetComponent<Animation>()["Shoot"].length);

        playingShootingAnimation = false;

        pistolToHide.SetActive(true);
        pistolToShoot.SetActive(false);

        if (!sfxAudioSource.isPlaying)
        {
            sfxAudioSource.clip = laughSound;
            sfxAudioSource.Play();
        }
    }
    /// <summary>
    /// The flash and smoke start 1.2 s into the shot and last 0.25 s. The gun sound is skipped if
    /// the sfx source is already playing a clip.
    /// </summary>
    IEnumerator GunFX()
    {
        yield return new WaitForSeconds(1.2f);

        muzzleFlash[0].SetActive(true);
        muzzleFlash[1].SetActive(true);
        gunSmoke.emit = true;

        if (!sfxAudioSource.isPlaying)
        {
            sfxAudioSource.clip = gunSound;
            sfxAudioSource.Play();
        }

        yield return new WaitForSeconds(0.25f);

        muzzleFlash[0].SetActive(false);
        muzzleFlash[1].SetActive(false);
        gunSmoke.emit = false;
    }

    /// <summary>
    /// Cheers and crossfades to Joy. Once Joy's length has passed, the walking block can stop, and
    /// half a second later activeMenu is set to 6.
    /// </summary>
    IEnumerator playHappyAnimation()
    {
        sfxAudioSource.PlayOneShot(humanCheer);
        animateablePlayer.GetComponent<Animation>().CrossFade("Joy");

        yield return new WaitForSeconds(animateablePlayer.GetComponent<Animation>()["Joy"].length);
        playingHappyAnimation = false;

        yield return new WaitForSeconds(0.5f);
        Camera.main.GetComponent<MainMenu>().activeMenu = 6;
    }

    /// <summary>
    /// Opens both linked doors, waits for Player to reach the entry door's PointOutside and then
    /// its PointInside, closes the entry door, and hands the camera move and exit to
    /// MoveOutInStairs. walkToPoint stays true throughout, so Update keeps moving Player.
    /// </summary>
    IEnumerator moveOnStairs()
    {
        enterDoor.GetComponent<Animation>().Play("Open");
        exitDoor.GetComponent<Animation>().Play("Open");

        while (Player.transform.position != pointToReach.position)
        {
            yield return null;
        }

        pointToReach = enterDoor.transform.FindChild("PointInside").transform;
        Player.LookAt(pointToReach);

        while (Player.transform.position != pointToReach.position)
        {
            yield return null;
        }

        enterDoor.GetComponent<Animation>().Play("Close");

        StartCoroutine(MoveOutInStairs(currentFloor));
    }

    /// <summary>
    /// Stops the maid audio and hides the plates. Then it moves the camera out, waits, and moves it
    /// in at the destination floor. Player is placed at the exit door's PointInside and walks to
    /// PointOutside, then to PointOutsideFinal, before clicks return.
    /// </summary>
    IEnumerator MoveOutInStairs(int floor)
    {
        if (foundMaid)
        {
            foundMaid = false;
            GetComponent<MainMenu>().generatorReference.currentMaid.GetComponent<AudioSource>().Stop();
        }

        canShowElevatorPlates = false;

        yield return new WaitForSeconds(1.0f);

        Camera.main.GetComponent<CameraMover>().MoveOut();

        yield return new WaitForSeconds(2.0f);

        Camera.main.GetComponent<CameraMover>().MoveIn(floor);
        Player.position = exitDoor.transform.FindChild("PointInside").transform.position;
        pointToReach = exitDoor.transform.FindChild("PointOutside").transform;
        Player.LookAt(pointToReach);

        while (Player.transform.position != pointToReach.position)
        {
            yield return null;
        }

        // CameraMover's floor changes only after Player has stepped out of the exit door, so taps
        // on the new floor's elevators match it.
        transform.GetComponent<CameraMover>().currentFloor = currentFloor;
        exitDoor.GetComponent<Animation>().Play("Close");

        pointToReach = exitDoor.transform.FindChild("PointOutsideFinal").transform;
        Player.LookAt(pointToReach);

        while (Player.transform.position != pointToReach.position)
        {
            yield return null;
        }

        walkToPoint = false;
        canClick = true;
        getElevators();
        canShowElevatorPlates = true;

        // Maid - fixing sound problem 
        foundMaid = false;
        // The shared currentMaid audio plays only if a maid is on the new floor. Its volume comes
        // from the "sound" preference, defaulting to 1.
        for (int i = 0; i < GetComponent<MainMenu>().generatorReference.maids.Count; i++)
        {
            if (GetComponent<MainMenu>().generatorReference.maids[i].GetComponent<HelperCharacter>().floor == currentFloor)
            {
                foundMaid = true;
            }
        }
        if (foundMaid)
        {
            GetComponent<MainMenu>().generatorReference.currentMaid.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sound", 1);
            GetComponent<MainMenu>().generatorReference.currentMaid.GetComponent<AudioSource>().Play();
        }
        else
        {
            GetComponent<MainMenu>().generatorReference.currentMaid.GetComponent<AudioSource>().Stop();
        }

        helperCharacter = null;

        // Last match wins, and guards are searched after maids, so helperCharacter ends up as a
        // guard whenever one is on the floor.
        for (int i = 0; i < GetComponent<MainMenu>().generatorReference.maids.Count; i++)
        {
            if (GetComponent<MainMenu>().generatorReference.maids[i].GetComponent<HelperCharacter>().floor == currentFloor)
            {
                helperCharacter = GetComponent<MainMenu>().generatorReference.maids[i];
            }
        }
        for (int i = 0; i < GetComponent<MainMenu>().generatorReference.securityGuards.Count; i++)
        {
            if (GetComponent<MainMenu>().generatorReference.securityGuards[i].GetComponent<HelperCharacter>().floor == currentFloor)
            {
                helperCharacter = GetComponent<MainMenu>().generatorReference.securityGuards[i];
            }
        }
    }

    /// <summary>
    /// Example: at 60 frames per second, lerpStep rises by about 0.0167 each frame, so the doors
    /// open over roughly 60 frames before the flag clears and clicks return.
    /// </summary>
    private void openBrokenElevatorDoors()
    {
        leftDoor.localPosition = Vector3.Lerp(initialLeftPos, openedLeftPos, lerpStep);
        rightDoor.localPosition = Vector3.Lerp(initialRightPos, openedRightPos, lerpStep);

        lerpStep += Time.deltaTime;

        if (lerpStep >= 1.0f)
        {
            openBrokenDoors = false;
            lerpStep = 0;

            canClick = true;
        }
    }

    private void closeBrokenElevatorDoors()
    {
        leftDoor.localPosition = Vector3.Lerp(openedLeftPos, initialLeftPos, lerpStep);
        rightDoor.localPosition = Vector3.Lerp(openedRightPos, initialRightPos, lerpStep);

        lerpStep += Time.deltaTime;

        if (lerpStep >= 1.0f)
        {
            closeBrokenDoors = false;
            lerpStep = 0;

            canClick = true;
        }
    }

    /// <summary>
    /// Unlike the other three door lerps, this one leaves canClick false, so the skater sequence
    /// stays blocked until closeDoorsForSkater finishes.
    /// </summary>
    private void openDoorsForSkater()
    {
        leftDoor.localPosition = Vector3.Lerp(initialLeftPos, openedLeftPos, lerpStep);
        rightDoor.localPosition = Vector3.Lerp(initialRightPos, openedRightPos, lerpStep);

        lerpStep += Time.deltaTime;

        if (lerpStep >= 1.0f)
        {
            openDoors = false;
            lerpStep = 0;
        }
    }

    private void closeDoorsForSkater()
    {
        leftDoor.localPosition = Vector3.Lerp(openedLeftPos, initialLeftPos, lerpStep);
        rightDoor.localPosition = Vector3.Lerp(openedRightPos, initialRightPos, lerpStep);

        lerpStep += Time.deltaTime;

        if (lerpStep >= 1.0f)
        {
            closeDoors = false;
            lerpStep = 0;

            canClick = true;
        }
    }

    void saveElevatorNumbers()
    {
        if (PlayerPrefs.HasKey("ActiveElevators"))
        {
            var activeElevatorsString = PlayerPrefs.GetString("ActiveElevators");
            var split = activeElevatorsString.Split(' ');

        }
    }

    /// <summary>
    /// Elevator version of the camera move. After the camera moves in at the new floor, Player is
    /// placed at nextFloorPointToReach inside the destination elevator, and WalkOutOfElevator takes
    /// over.
    /// </summary>
    IEnumerator MoveOutIn(int floor)
    {
        if (foundMaid)
        {
            foundMaid = false;
            GetComponent<MainMenu>().generatorReference.currentMaid.GetComponent<AudioSource>().Stop();
        }

        canShowElevatorPlates = false;

        yield return new WaitForSeconds(1.0f);

        Camera.main.GetComponent<CameraMover>().MoveOut();

        yield return new WaitForSeconds(2.0f);

        Camera.main.GetComponent<CameraMover>().MoveIn(floor);

        Player.position = nextFloorPointToReach.position;


        StartCoroutine(WalkOutOfElevator());
    }

    /// <summary>
    /// Example: a distance of 8.4 rounds to 8. The elevator gets 8 for its door timing, and Player
    /// walks for 8 × 0.375 = 3 s, then heads toward the waypoint's first child for 1 s. Player then
    /// stops, faces the waypoint and idles. The chain waits until the elevator raises closeDoors
    /// before moving the camera.
    /// </summary>
    IEnumerator WalkToPoint(float distance, int nextFloor, LevelGenerator hitScript)
    {
        distance = Mathf.RoundToInt(distance);

        StartCoroutine(hitScript.openAndCloseDoors(distance));
        walkToPoint = true;

        yield return new WaitForSeconds(distance * 0.375f);

        pointToReach = pointToReach.GetChild(0).transform;
        Player.LookAt(pointToReach);

        yield return new WaitForSeconds(1.0f);

        walkToPoint = false;
        Player.LookAt(pointToReach.parent);

        animateablePlayer.GetComponent<Animation>().Play("Idle");

        while (!hitScript.closeDoors)
        {
            yield return null;
        }

        StartCoroutine(MoveOutIn(nextFloor));
    }

    /// <summary>
    /// Plays the door sound, then the bell, and opens the destination elevator with a fixed
    /// duration of 2. Player walks for one second toward the elevator entrance. The coroutine then
    /// waits while closeDoors is true, the reverse of WalkToPoint's wait, before restoring clicks,
    /// plates, maid audio and the helper.
    /// </summary>
    IEnumerator WalkOutOfElevator()
    {
        sfxAudioSource.PlayOneShot(elevatorDoorSound);

        yield return new WaitForSeconds(1.0f);

        sfxAudioSource.PlayOneShot(doorBell);

        LevelGenerator hitScript = nextFloorPointToReach.parent.transform.parent.GetComponent<LevelGenerator>();

        pointToReach = nextFloorPointToReach.parent.transform;
        Player.LookAt(pointToReach);

        StartCoroutine(hitScript.openAndCloseDoors(2));

        yield return new WaitForSeconds(1.5f);

        walkToPoint = true;
        yield return new WaitForSeconds(1.0f);

        walkToPoint = false;

        while (hitScript.closeDoors)
        {
            yield return null;
        }

        canClick = true;
        getElevators();
        canShowElevatorPlates = true;

        if (currentBrokenElevator != null)
        {
            currentBrokenElevator = null;
        }

        // Maid - fixing sound problem
        foundMaid = false;
        for (int i = 0; i < GetComponent<MainMenu>().generatorReference.maids.Count; i++)
        {
            if (GetComponent<MainMenu>().generatorReference.maids[i].GetComponent<HelperCharacter>().floor == currentFloor)
            {
                foundMaid = true;
            }
        }
        if (foundMaid)
        {
            GetComponent<MainMenu>().generatorReference.currentMaid.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sound", 1);
            GetComponent<MainMenu>().generatorReference.currentMaid.GetComponent<AudioSource>().Play();
        }
        else
        {
            GetComponent<MainMenu>().generatorReference.currentMaid.GetComponent<AudioSource>().Stop();
        }

        helperCharacter = null;

        for (int i = 0; i < GetComponent<MainMenu>().generatorReference.maids.Count; i++)
        {
            if (GetComponent<MainMenu>().generatorReference.maids[i].GetComponent<HelperCharacter>().floor == currentFloor)
            {
                helperCharacter = GetComponent<MainMenu>().generatorReference.maids[i];
            }
        }
        for (int i = 0; i < GetComponent<MainMenu>().generatorReference.securityGuards.Count; i++)
        {
            if (GetComponent<MainMenu>().generatorReference.securityGuards[i].GetComponent<HelperCharacter>().floor == currentFloor)
            {
                helperCharacter = GetComponent<MainMenu>().generatorReference.securityGuards[i];
            }
        }


        // On floor 0, waypoint 0 marks the player's position. Waypoint 2 is placed at waypoint 3's
        // x, the player's height, and halfway in z: a player at z 2 with waypoint 3 at z 10 gets z
        // 6. Update then walks Player out while clicks stay off.
        if (currentFloor == 0)
        {
            waypoints[0].transform.position = animateablePlayer.transform.position;
            waypoints[2].transform.position = new Vector3(waypoints[3].transform.position.x, animateablePlayer.transform.position.y, (waypoints[3].transform.position.z + animateablePlayer.transform.position.z) / 2);
            canClick = false;
            walkOutOfBuilding = true;
            pointToReach = waypoints[2].transform;
            Player.LookAt(pointToReach);

            StopCoroutine("WaitForImpatientAnimation");
        }
        else
        {
            StartCoroutine("WaitForImpatientAnimation");
        }
    }

    /// <summary>
    /// Three seconds after a skater is spawned, this plays the angry sound and "Pissed" unless the
    /// skater is dead. isImpatient keeps Update from forcing Idle during the clip.
    /// </summary>
    private IEnumerator playAngryAnimation()
    {
        yield return new WaitForSeconds(3f);

        if (!Skater.skaterDead)
        {
            sfxAudioSource.PlayOneShot(angrySound);
            isImpatient = true;
            animateablePlayer.GetComponent<Animation>().CrossFade(impatientAnimations[0]);

            yield return new WaitForSeconds(animateablePlayer.GetComponent<Animation>()[impatientAnimations[0]].length);
            isImpatient = false;
        }
    }

    /// <summary>
    /// Every 10 s, if Idle is playing, plays the come-on sound and "Impatient" or "Wave".
    /// Random.Range(1, 3) returns only 1 or 2. The wait for that clip's length happens even when
    /// nothing was played.
    /// </summary>
    private IEnumerator WaitForImpatientAnimation()
    {
        yield return new WaitForSeconds(10f);
        print("Impatient");

        int animationIndex = UnityEngine.Random.Range(1, 3);

        if (animateablePlayer.GetComponent<Animation>().IsPlaying("Idle"))
        {
            isImpatient = true;
            sfxAudioSource.PlayOneShot(comeOn);
            animateablePlayer.GetComponent<Animation>().CrossFade(impatientAnimations[animationIndex]);
        }

        yield return new WaitForSeconds(animateablePlayer.GetComponent<Animation>()[impatientAnimations[animationIndex]].length);
        isImpatient = false;

        // Each cycle starts a new instance by name, so the string-based StopCoroutine calls
        // elsewhere still reach the chain.
        StartCoroutine("WaitForImpatientAnimation");
    }
}
