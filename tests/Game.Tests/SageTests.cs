using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Networking;
using Xunit;

// Area D: the SAGE state graphs that drive each character, run through the characters' own
// controllers.
public class SageTests : World
{
	// A character as its scene holds it: inactive while its controller is set up, with its
	// Animation, a CharacterController, the path follower its controller moves by, and the library
	// asset of its name; then switched on.
	static SageController Character(Type type, string library, Action<SageController> scene = null)
	{
		var go = new GameObject(library);
		go.SetActive(false);
		go.AddComponent<CharacterController>();
		go.AddComponent(type == typeof(SofiaSL_GameController) ? typeof(AIPathSofia) : type.Name.StartsWith("Mi") ? typeof(AIPathMickey) : typeof(AIPath));
		var c = (SageController)go.AddComponent(type);
		c.animationTarget = go.AddComponent<Animation>();
		c.libraryAsset = SageLibraryAsset.Load(library);
		scene?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	static T Character<T>(string library, Action<T> scene = null) where T : SageController
	{
		return (T)Character(typeof(T), library, c => scene?.Invoke((T)c));
	}

	// Lambie's scene gives her a collider to tap while hurt and one while fixed.
	static void Lambie(SageController c)
	{
		var lambie = c as LambieSL_GameController;
		if (lambie != null)
		{
			lambie.lambieHurtCollider = lambie.lambieFixedCollider = c.gameObject.AddComponent<BoxCollider>();
		}
	}

	// A face under the character's root: its bones, an eye and an ear among them.
	static Transform Face(SageController c)
	{
		var face = new GameObject("Face").transform;
		face.parent = c.transform;
		foreach (var bone in new[] { "Jaw", "Eye_L", "ear_L" })
		{
			new GameObject(bone).transform.parent = face;
		}
		return face;
	}

	static DocSL_GameController Doc(Action<DocSL_GameController> scene = null)
	{
		MagicWandSound.docPaintedNew = 0;
		return Character<DocSL_GameController>("DocSL", d =>
		{
			d.stoolSFX = new[] { Clip("roll"), Clip("spin") };
			d.interactions = new DocSL_GameController.EnvironmentInteraction[0];
			d.GetComponent<AIPath>().canMove = false;
			scene?.Invoke(d);
		});
	}

	// A library of the test's own, in the form the characters' files have, run by Stuffy's
	// controller.
	StuffySL_GameController Library(string graphs, Action<StuffySL_GameController> scene = null)
	{
		string path = Path.Combine(Engine.DataPath, "TestSL");
		Directory.CreateDirectory(Engine.DataPath);
		File.WriteAllText(path + ".xml", "<SageLibrary>" + graphs + "</SageLibrary>");
		return Character(path, scene);
	}

	// A blend-graph state of one clip.
	static string State(string name, string clip, float length, string slot = "")
	{
		return "<Node Type=\"BlendGraphState\" Name=\"" + name + "\"><Slot " + slot + "><Graph><Node Type=\"AnimationClip\"><Slot Clip=\"" + clip + "\" Length=\"" + length + "\"/></Node></Graph></Slot></Node>";
	}

	static float Weight(SageController c, string clip)
	{
		var state = c.animationTarget[clip];
		return state.enabled ? state.weight : 0f;
	}

	static string Current(SageController c)
	{
		return c.GetStateMachineCurrentState("Default");
	}

	[Fact]
	public void TypedStateMachineApiPerCharacter()
	{
		var doc = Doc();
		Engine.Step();
		Assert.True(doc.Is_DefaultSM_Active());
		Assert.Equal("Idle", doc.Get_DefaultSM_CurrentState());
		Assert.True(doc.GetDocAI().canMove);
		Assert.Equal(1f, Weight(doc, "Idle"));

		doc.Trigger_Trig_talk();
		Assert.Equal("Talk", doc.Get_DefaultSM_CurrentState());
		Engine.Step(4);
		Assert.InRange(Weight(doc, "Talk"), 0.4f, 0.6f);
		Assert.InRange(Weight(doc, "Idle") + Weight(doc, "Talk"), 0.99f, 1.01f);
		Engine.RunFor(0.2f);
		Assert.Equal(0f, Weight(doc, "Idle"));
		Assert.Equal(1f, Weight(doc, "Talk"));
		Engine.RunFor(3f);
		Assert.Equal("Idle", doc.Get_DefaultSM_CurrentState());

		doc.Trigger_Mobile();
		Assert.Equal("Mobile", doc.Get_DefaultSM_CurrentState());
		doc.SendMessage("Trigger", "NoSuchTrigger");
		Assert.Equal("Mobile", doc.Get_DefaultSM_CurrentState());
		doc.Force_DefaultSM_IdleState(0.25f);
		Engine.RunFor(0.5f);
		Assert.Equal("Idle", doc.Get_DefaultSM_CurrentState());
		Assert.Equal(0f, Weight(doc, "Mobile"));
		Assert.Empty(Engine.Exceptions);
	}

	// Doc walks to a target: his speed moves him from Idle to Walk and back through the condition
	// states, and on the way the slow and fast walks share the weight as the speed passes their
	// overlap.
	[Fact]
	public void DocWalksThroughTheSpeedBlend()
	{
		var doc = Doc(d => d.GetComponent<AIPath>().slowdownDistance = 3f);
		Engine.Step();
		doc.GetDocAI().target = new GameObject("Target").transform;
		doc.GetDocAI().target.position = new Vector3(6f, 0f, 0f);
		Assert.True(Engine.RunUntil(() => Current(doc) == "IdleToWalk", 5));
		Assert.True(Engine.RunUntil(() => Current(doc) == "Walk", 30));
		Assert.True(Engine.RunUntil(() => doc.Speed < 0.55f));
		float speed = doc.Speed;
		Assert.InRange(Weight(doc, "WalkSlow"), (0.6f - speed) / 0.2f - 0.01f, (0.6f - speed) / 0.2f + 0.01f);
		Assert.InRange(Weight(doc, "Walk"), (speed - 0.4f) / 0.2f - 0.01f, (speed - 0.4f) / 0.2f + 0.01f);
		Assert.True(Engine.RunUntil(() => Current(doc) == "WalkToIdle"));
		Assert.True(Engine.RunUntil(() => Current(doc) == "Idle", 30));
		Assert.Empty(Engine.Exceptions);
	}

	// Doc's lines, then Hallie's, Stuffy's, Sofia's and Mickey's: each voice-over clip comes from
	// the downloaded bundle onto the face layer over the body's clip, limited to the face bones
	// but the root and the ears (Sofia's: the eyes).
	[Fact]
	public void VoiceOverLipSyncOnAFaceLayer()
	{
		string file = Path.Combine(Engine.DataPath, "voices_android");
		Directory.CreateDirectory(Engine.DataPath);
		ZipFile.Open(file, ZipArchiveMode.Create).Dispose();
		foreach (var who in new[] { "Doc", "Hallie", "Stuffy", "Sofia", "Mickey" })
		{
			var prefab = new GameObject(who + "@dx_docpp_hi");
			prefab.AddComponent<Animation>().clip = new AnimationClip("dx_docpp_hi", 2f);
			AssetBundle.AddAsset("voices_android", prefab.name, prefab);
		}
		var www = UnityWebRequest.GetAssetBundle("file://" + file, 0, 0);
		www.Send();
		Engine.Step(4);
		Make<ColouringManager>().loadedBundle = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;

		var doc = Doc(d => d.faceRootBone = Face(d));
		var hallie = Character<HallieSL_GameController>("HallieSL", h => h.faceRootBone = Face(h));
		var stuffy = Character<StuffySL_GameController>("StuffySL", h => h.faceRootBone = Face(h));
		var sofia = Character<SofiaSL_GameController>("SofiaSL", h => h.faceRootBone = Face(h));
		var mickey = Character<MickeySL_GameController>("MickeySL", h => h.faceRootBone = Face(h));
		DocSL_GameController.PlayVoiceOverAnim(doc, "dx_docpp_hi");
		HallieSL_GameController.PlayVoiceOverAnim(hallie, "dx_docpp_hi");
		StuffySL_GameController.PlayVoiceOverAnim(stuffy, "dx_docpp_hi");
		sofia.PlayVoiceOverAnim("dx_docpp_hi");
		MickeySL_GameController.PlayVoiceOverAnim(mickey, "dx_docpp_hi");
		foreach (SageController c in new SageController[] { doc, hallie, stuffy, sofia, mickey })
		{
			var line = c.animationTarget["dx_docpp_hi"];
			Assert.True(line.enabled, c.name);
			Assert.Equal(1, line.layer);
			Assert.Equal(c == sofia ? new[] { "Jaw", "ear_L" } : new[] { "Eye_L", "Jaw" }, line.mixingTransforms.Keys.Select(t => t.name).OrderBy(n => n, StringComparer.Ordinal));
			Assert.True(c.animationTarget["Idle"].enabled, c.name);
		}

		DocSL_GameController.PlayVoiceOverAnim(doc, "dx_docpp_nope");
		Assert.Contains("Missing animation asset: Doc@dx_docpp_nope could not be found.", Engine.Log);
		Assert.Empty(Engine.Exceptions);
	}

	// Lambie's cuddle ends as her controller expects, and the end of her fix moves her on to
	// celebrate, and from there to idle.
	[Fact]
	public void LambieLeavesHerStatesAsHerControllerExpects()
	{
		var camera = new GameObject("ExamRoomCamera");
		camera.SetActive(false);
		ExamRoomCamera.instance = camera.AddComponent<ExamRoomCamera>();
		var lambie = Character<LambieSL_GameController>("LambieSL", Lambie);
		Engine.Step();
		Assert.Equal("IdleHurt", Current(lambie));
		lambie.Trigger_Trig_cuddle();
		Engine.RunFor(3.9f);
		Assert.DoesNotContain("finished cuddling", Engine.Log);
		Engine.RunFor(0.2f);
		Assert.Contains("finished cuddling", Engine.Log);
		Assert.Equal("Idle", Current(lambie));
		lambie.Trigger_FixLambieTrig();
		Engine.RunFor(6.1f);
		Assert.Equal("Celebrate", Current(lambie));
		Engine.RunFor(3f);
		Assert.Equal("Idle", Current(lambie));
		Assert.Empty(Engine.Exceptions);
	}

	// Every Trigger_* of each character's generated controller leads to the state its name gives:
	// the same name without "Trig", or as listed here.
	[Fact]
	public void EachCharactersLibraryLeadsEveryTriggerToItsState()
	{
		string renamed = " StoolTrig>GetOnStool DismountTrig>GetOffStool Brave>Tap CouchJump>Default CompC>Default Trig_hurt>TapHurt LambieFixed>Idle ThrowBall>BallAnim SofaJump>SofaAnim TouchStarLight>StarLightAnim Wagon>WagonSit PlayBounce>JumpLoop PlayDolls>DollIdle ";
		foreach (var who in new[] { "Doc", "Hallie", "Lambie", "Marvin", "Mickey", "Minnie", "Sofia", "Stuffy" })
		{
			var type = Type.GetType(who + "SL_GameController, Game");
			var c = Character(type, who + "SL", Lambie);
			Assert.True(c.IsStateMachineActive("Default"));
			foreach (var trigger in type.GetMethods().Where(m => m.Name.StartsWith("Trigger_")))
			{
				string name = trigger.Name.Substring(8);
				int i = renamed.IndexOf(" " + name + ">");
				string state = i >= 0 ? renamed.Substring(i + name.Length + 2).Split(' ')[0] : name.Replace("Trig_", "").Replace("Trig", "");
				trigger.Invoke(c, null);
				Assert.Equal(state, Current(c), StringComparer.OrdinalIgnoreCase);
			}
		}
		Assert.Empty(Engine.Exceptions);
	}
}
