// The host's part, as Unity's scenes would hold it: objects built in code with their inspector
// fields set. The example and the tests build their scenes from here.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Fills a script's unset art and sound fields as the scene's inspector would: each texture a
	/// blank one named after its field (ten for an array), each sound source a new AudioSource on the
	/// object with a blank clip, each clip list two blank clips.
	/// </summary>
	public static T Art<T>(T script) where T : MonoBehaviour
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(script) != null) continue;
			if (f.FieldType == typeof(Texture)) f.SetValue(script, Tex(f.Name));
			else if (f.FieldType == typeof(Texture[])) f.SetValue(script, Texs(f.Name, 10));
			else if (f.FieldType == typeof(AudioSource))
			{
				AudioSource source = script.gameObject.AddComponent<AudioSource>();
				source.clip = new AudioClip { name = f.Name };
				f.SetValue(script, source);
			}
			else if (f.FieldType == typeof(AudioClip[])) f.SetValue(script, Clips(f.Name));
		}
		return script;
	}

	/// <summary>A blank texture standing for the art, named so that a host can tell what was drawn.</summary>
	public static Texture Tex(string name) { return new Texture { name = name }; }

	public static Texture[] Texs(string name, int count)
	{
		Texture[] t = new Texture[count];
		for (int i = 0; i < count; i++) t[i] = Tex(name + i);
		return t;
	}

	public static AudioClip[] Clips(string name, int count = 2)
	{
		AudioClip[] c = new AudioClip[count];
		for (int i = 0; i < count; i++) c[i] = new AudioClip { name = name + i };
		return c;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 local = default(Vector3))
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = local;
		return go;
	}

	/// <summary>A solid box, such as a floor or a wall, from its lower-left-back corner to its upper-right-front corner.</summary>
	public static GameObject Block(string name, Vector3 min, Vector3 max)
	{
		GameObject go = new GameObject(name);
		go.transform.position = (min + max) * 0.5f;
		go.AddComponent<BoxCollider>().size = max - min;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>A trigger box with a renderer, as the level's trigger objects are.</summary>
	public static GameObject Trigger(string name, Vector3 at, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	public static GameObject Camera(Vector3 at)
	{
		GameObject go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = at;
		go.AddComponent<Camera>();
		go.AddComponent<AudioSource>();
		return go;
	}

	/// <summary>An effect prefab: blank particles that go after a second.</summary>
	public static GameObject Effect(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<ParticleEmitter>();
		go.AddComponent<DestroyAfterDelay>().Delay = 1f;
		return Engine.Prefab(go);
	}

	/// <summary>The orb prefab: a Lightball with its glowing model.</summary>
	public static GameObject Orb()
	{
		GameObject go = new GameObject("Lightball") { tag = "Lightball" };
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.5f, 0.5f, 0.5f);
		go.AddComponent<Rigidbody>();
		GameObject ball = Child(go, "Ball");
		ball.AddComponent<MeshRenderer>();
		go.AddComponent<Lightball>().smr = ball;
		return Engine.Prefab(go);
	}

	/// <summary>The shadow prefab "Double": a Shadow with its model, whose ShadowAnimation follows it.</summary>
	public static GameObject Shadow()
	{
		GameObject go = new GameObject("Double") { tag = "Shadow" };
		Shadow shadow = go.AddComponent<Shadow>();
		GameObject fbx = Child(go, "fbx");
		fbx.AddComponent<Animation>();
		fbx.AddComponent<ShadowAnimation>().parent = go;
		GameObject character = Child(fbx, "Character");
		character.AddComponent<SkinnedMeshRenderer>().materials = new Material[] { new Material(), new Material() };
		shadow.fbx = fbx;
		shadow.Character = character;
		return Engine.Prefab(go);
	}

	/// <summary>The player, with its controller, scripts, sounds and the "Character" and "Scarf" models, feet at the given point.</summary>
	public static GameObject Player(Vector3 at)
	{
		GameObject p = new GameObject("Player") { tag = "Player" };
		p.transform.position = at;
		CharacterController cc = p.AddComponent<CharacterController>();
		cc.center = new Vector3(0, 1, 0);
		cc.radius = 0.4f;
		cc.height = 2f;
		p.AddComponent<Animation>();
		p.AddComponent<AudioSource>();
		GameObject character = Child(p, "Character");
		character.AddComponent<SkinnedMeshRenderer>().materials = new Material[] { new Material(), new Material() };
		GameObject scarf = Child(p, "Scarf");
		scarf.AddComponent<SkinnedMeshRenderer>();
		GameObject teleportBall = (GameObject)Resources.Load("TeleportBall2");

		MovementWithAnimation move = Art(p.AddComponent<MovementWithAnimation>());
		move.footStepParticle = Effect("FootStep");
		move.slideSpeedMax = 8f;

		SpawnLightball spawn = p.AddComponent<SpawnLightball>();
		spawn.Light = Orb();
		spawn.Double = Shadow();
		spawn.TeleportBall = teleportBall;
		spawn.Character = character;
		spawn.Scarf = scarf;
		spawn.lifeTime = 5f;
		spawn.respawnDelay = 1f;
		spawn.exploding = (GameObject)Resources.Load("Exploding Resized");
		spawn.compressing = Effect("Compressing");
		Art(spawn);

		Respawn respawn = p.AddComponent<Respawn>();
		respawn.TeleportBall = teleportBall;
		respawn.Character = character;
		respawn.Scarf = scarf;
		respawn.HoverTime = 0.5f;

		Art(p.AddComponent<PickupHandler>());
		return p;
	}

	/// <summary>The level's Game_Controller, tagged GameController, with its menu art, sounds and the level end.</summary>
	public static Game_Controller Controller(int levelNumber, string nextLevel, Transform levelEnd)
	{
		GameObject go = new GameObject("Game Controller") { tag = "GameController" };
		Game_Controller gc = go.AddComponent<Game_Controller>();
		gc.LevelNumber = levelNumber;
		gc.NextLevelName = nextLevel;
		gc.LevelEnd = levelEnd;
		Art(gc);
		return gc;
	}

	/// <summary>A respawn node with its particles, light and sound.</summary>
	public static Respawn_Node RespawnNode(Vector3 at)
	{
		GameObject go = Trigger("Respawn Node", at, new Vector3(1, 2, 1));
		Respawn_Node node = go.AddComponent<Respawn_Node>();
		node.OutsideParticles = Child(go, "Outside");
		node.OutsideParticles.AddComponent<ParticleEmitter>();
		node.InsideParticles = Child(go, "Inside");
		node.InsideParticles.AddComponent<ParticleEmitter>();
		node.Light = Child(go, "Light");
		node.Light.AddComponent<Light>();
		node.activateSound = go.AddComponent<AudioSource>();
		node.activateSound.clip = new AudioClip();
		return node;
	}

	/// <summary>A small level: a floor, the player at x = 0, a respawn node, one shard at x = 5 and the level end at x = 10.</summary>
	public static Game_Controller Level(int levelNumber, string nextLevel)
	{
		Camera(new Vector3(0, 2, -10));
		Block("Floor", new Vector3(-10, -1, -2), new Vector3(30, 0, 2));
		GameObject end = Trigger("Level End", new Vector3(10, 1, 0), new Vector3(1, 4, 4));
		end.AddComponent<LevelEndTrigger>();
		Game_Controller gc = Controller(levelNumber, nextLevel, end.transform);
		Player(Vector3.zero);
		RespawnNode(new Vector3(2, 1, 0));
		Object.Instantiate(Resources.Load("Pickup"), new Vector3(5, 1, 0), Quaternion.identity);
		return gc;
	}

	/// <summary>An object with DebugAnimTime and its "idle" clip, playing as Unity plays a clip automatically.</summary>
	public static GameObject Animated(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Animation>().Play("idle");
		go.AddComponent<DebugAnimTime>();
		return go;
	}

	/// <summary>The "Title" scene: the menu, Kid, Cart and Hand, the music and the camera.</summary>
	public static TitleScreen Title(GameObject levelSelect = null, GameObject options = null)
	{
		Camera(new Vector3(0, 1, -10));
		Animated("Kid");
		Animated("Cart");
		Animated("Hand");
		new GameObject("MainMenuMusic").AddComponent<AudioSource>();
		return TitleMenu(levelSelect, options);
	}

	/// <summary>The title menu itself, as its prefab holds it.</summary>
	public static TitleScreen TitleMenu(GameObject levelSelect, GameObject options)
	{
		GameObject go = new GameObject("Title");
		TitleScreen title = go.AddComponent<TitleScreen>();
		title.loadLevel = new string[] { "New Game", "Level Select", "Options", "Quit" };
		title.holdTime = 0.5f;
		title.fadeTime = 1f;
		title.popOutSize = 40f;
		title.popOutSpeed = 200f;
		title.levelSelect = levelSelect;
		title.options = options;
		Art(title);
		return title;
	}
}
