/*
 * Singleton that spawns and tears down scene levels through their SimpleSpawner entries and drives
 * one music AudioSource for scenes, painting, AR characters and the home screen. Scene
 * descriptions are matched by SceneId. Music arrays are indexed by the integer value of
 * MMCHUpdateManager's current update state or by ARCharacter. Playback that checks the
 * MusicEnabled preference treats a missing key as on.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SceneManager : TypedSingleton<SceneManager>
{
    public bool isExamRoom = true;
    public bool firstTimeInBoot = true;

    public string loadedTarget;
    public Texture2D loadedProjection;

    [System.Serializable]
    public class SceneDescription
    {
        public SceneId sceneId;
        public SimpleSpawner spawner;
        public AudioClip[] sceneMusic;

        public AudioClip[] paintingMusic;


    }

    /// <summary>
    /// Checks run in order on the enum name and are case-sensitive: DocER and DocShow give Doc,
    /// SofiaLab gives Sofia, while MMGP, CreativityStudio and NONE match nothing and give None.
    /// </summary>
    public static ColouringManager.ColouringManagerState GetColouringManagerStateFromSceneId(SceneId sceneId)
    {
        if (sceneId.ToString().Contains("MMCH"))
        {
            return ColouringManager.ColouringManagerState.Mickey;
        }
        else if (sceneId.ToString().Contains("Doc"))
        {
            return ColouringManager.ColouringManagerState.Doc;
        }
        else if (sceneId.ToString().Contains("Sofia"))
        {
            return ColouringManager.ColouringManagerState.Sofia;
        }
        else if (sceneId.ToString().Contains("AR"))
        {
            return ColouringManager.ColouringManagerState.AR;
        }

        return ColouringManager.ColouringManagerState.None;
    }

    public SceneId currentlySelectedScene;
    public int hideAndSeekCounter = 0;
	public SceneId lastActiveClubhouseScene = SceneId.MMCHLivingRoom;
    public SceneDescription[] sceneDescriptions;

	private ARCharacter currentCharacter;
	public AudioClip[] characterMusic;
	public AudioSource musicSource;
	
	// The specific music for the existing (factory) content - not characters or AR.
	public AudioClip[] defaultMusic;

    public void SwitchLivingRoomKitchen()
    {
		// Toggles between living room and kitchen; from any other scene, such as MMCHGarden, it
		// switches to the living room.
		currentlySelectedScene = (currentlySelectedScene == SceneId.MMCHLivingRoom ? SceneId.MMCHKitchen : SceneId.MMCHLivingRoom);
    }

    public enum ARCharacter
    {
		None = -1,

		/// <summary>
		/// Values are used as indexes into characterMusic, counting from HiroGogo at 0, so Anna
		/// selects element 2.
		/// </summary>
		HiroGogo = 0,
		Baymax,
		Anna,
		Elsa,
		Olaf,
        Mickey,
        Doc,
        Sofia,
        Princess,
        InsideOut,
        PalacePets,
        GoodDino,
        LionGuard,
        FindingDory,
        Miles,
        Elena,
        Merida,
        Mulan,
        MickeyRoadsters,
        Gallenia,
        Roadster2,
        Cars,
        Frozen2,
        Happy,
        PuppyDog,
    };

    public enum SceneId
    {
        MMCHLivingRoom = 0,
        MMCHKitchen = 1,
        MMCHGarden = 2,
        DocER,
        DocWR,
        CreativityStudio,
        SofiaBedroom,
        SofiaLab,
        AR,
        NONE,
        DocShow,
        MMGP,
    };

    void Start()
	{
		DeactivateAll();

		currentCharacter = ARCharacter.None;
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void ActivateSceneAndCamera(SceneId id)
	{
		foreach (var desc in sceneDescriptions)
		{
			if (desc.sceneId == id)
			{
				Debug.Log("Spawn the scene");
				// SpawnMe reports true only if the spawner had no level yet, so music is set only
				// on a first spawn, and a repeat call stops it.
				bool startingLevelSpawn = desc.spawner.SpawnMe();

				// Start music on level start only
				AudioClip musicClip = null;
				// Without an MMCHUpdateManager instance the clip stays null and the music is
				// stopped.
				if (MMCHUpdateManager.instance)
				{
					// Select stateful music based on state.
					musicClip = desc.sceneMusic[ (int) MMCHUpdateManager.instance.currentActiveUpdate ];
				}

				if (startingLevelSpawn && musicClip)
				{
					musicSource.clip = musicClip;
					// A missing MusicEnabled key counts as on; only a stored 0 keeps the assigned
					// clip silent.
					bool playMusic = PlayerPrefs.GetInt("MusicEnabled", 1) != 0;
					if (playMusic)
					{
						musicSource.Play ();
					}
				}
				else
				{
					musicSource.Stop ();
				}
			}
		}
	}
	
	public void ActivatePaintingMusic()
	{
		foreach (var desc in sceneDescriptions)
		{
			if (desc.sceneId == currentlySelectedScene)
			{
                musicSource.clip = desc.paintingMusic[ (int) MMCHUpdateManager.instance.currentActiveUpdate ];
                musicSource.Play();
			}
		}
	}
	
	public void ActivateARMusic(ARCharacter character)
	{
		Debug.Log("Character music= " + character);
		// Repeat calls for the character already playing leave the track running instead of
		// restarting it.
		if (currentCharacter != character)
		{
			// cut the music if there's new music
			musicSource.clip = characterMusic[(int) character];
			musicSource.Play();
			currentCharacter = character;
		}
	}
	
	public void ActivateHomeMusic()
	{
		// Here's a neat trick - if the player is already playing "default" music
		// don't play any more;
		// also account for the fact that characters in AR can have non-default music
		// If the player happens to pick a character that has music similar to the
		// default music (found in Magic Mirror), the default won't play again if still active.
		if (musicSource.clip != defaultMusic[(int) MMCHUpdateManager.instance.currentActiveUpdate] || !musicSource.isPlaying)
		{
			// cut the music to play state music
			musicSource.clip = defaultMusic[(int) MMCHUpdateManager.instance.currentActiveUpdate];
			bool playMusic = PlayerPrefs.GetInt("MusicEnabled", 1) != 0;
			if (playMusic)
			{
				musicSource.Play();
			}
		}
	}

    public void ActivateSceneForAR(SceneId id)
    {
		Debug.Log("Activating Scene");
        foreach (var desc in sceneDescriptions)
        {
            if (desc.sceneId == id)
            {
                desc.spawner.SpawnMe();
                // GetComponentsInChildren without includeInactive finds only the cameras under the
                // spawner that are active at this moment, and switches them off.
                var cameras = desc.spawner.GetComponentsInChildren<Camera>();
                foreach (var camera in cameras)
                {
                    camera.enabled = false;
                }
            }
        }
    }

    public void DeactivateAll()
    {
		foreach (var desc in sceneDescriptions)
        {
            // Spawners left unassigned in the inspector are skipped; each assigned one destroys
            // its level and hides its in-game UI.
            if (desc.spawner)
            {
                desc.spawner.DestroyMe();
            }
		}

		// After the levels are cleared, the music source restarts its current clip unless
		// MusicEnabled is stored as 0.
		if (musicSource)
		{
			int musicOn = PlayerPrefs.GetInt("MusicEnabled", 1);
			if (musicOn != 0)
				musicSource.Play();
		}
    }
}
