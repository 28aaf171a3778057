using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Networking;
using Xunit;

// The SAGE state graphs that drive each character, run through the characters' own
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

	// Runs the seconds and finds the character in the state.
	static void After(float seconds, SageController c, string state)
	{
		Engine.RunFor(seconds);
		Assert.Equal(state, Current(c));
	}

	// Doc starts idle and free to walk; his talk trigger cross-fades him to talking, which plays out
	// back to idle; a second trigger, one he does not know, and a forced return to idle.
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

	// Minnie's start sets the face clips her scene holds onto the face layer, plays her intro and
	// rests; in the wagon her controller's wagon state leads her left and back through the
	// condition states of her library.
	[Fact]
	public void MinnieStartsFacingAndRidesTheWagonByItsState()
	{
		var minnie = Character<MinnieSL_GameController>("MinnieSL", m =>
		{
			m.faceRootBone = Face(m);
			m.animationTarget.AddClip(new AnimationClip("dxs_hello", 1f), "dxs_hello");
			m.interactions = new MinnieSL_GameController.EnvironmentInteraction[0];
			m.wagonClips = new[] { Clip("sit"), Clip("left"), Clip("right"), Clip("off") };
			m.wagonAnim = new GameObject("Wagon").AddComponent<Animation>();
			m.wagonFingerSwipe = m.gameObject.AddComponent<CapsuleCollider>();
			m.wagonBoxFingerTap = m.gameObject.AddComponent<BoxCollider>();
		});
		Engine.Step();
		var hello = minnie.animationTarget["dxs_hello"];
		Assert.Equal(1, hello.layer);
		Assert.False(hello.enabled);
		Assert.Equal(new[] { "Eye_L", "Jaw" }, hello.mixingTransforms.Keys.Select(t => t.name).OrderBy(n => n, StringComparer.Ordinal));
		Assert.Equal(0, minnie.animationTarget["Intro"].layer);
		Assert.Equal("Intro", Current(minnie));
		After(3.1f, minnie, "Idle");

		minnie.Trigger_Wagon();
		Assert.Equal("WagonSit", Current(minnie));
		Assert.False(minnie.wagonBoxFingerTap.enabled);
		Engine.PressKey(KeyCode.A);
		Engine.Step(2);
		Assert.Equal("WagonLeft", Current(minnie));
		After(2.1f, minnie, "Default");
		Engine.PressKey(KeyCode.S);
		Engine.Step(2);
		Assert.Equal("WagonRight", Current(minnie));
		After(2.1f, minnie, "WagonSit");
		After(1f, minnie, "WagonSit");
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
		After(6.1f, lambie, "Celebrate");
		After(3f, lambie, "Idle");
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

	// A machine with a face layer running beside it: the path to a far state goes through the
	// states between, each played out (a looping one at once); a state restarts only when asked;
	// no path, no move.
	[Fact]
	public void RunAStateGraph()
	{
		var c = Library("<Graph Name=\"Default\">" + State("Idle", "Idle", 2, "WrapMode=\"Loop\"") + State("Tap", "Tap", 1, "InTime=\"0.5\" OutTime=\"0.5\"") + State("Default", "Jump", 1)
			+ "<Node Type=\"ParallelStateMachineState\" Name=\"Face\"><Slot><Graph Layer=\"1\" MixingTransformCount=\"1\" MixingTransformName0=\"Face\">" + State("Blink", "Blink", 1, "WrapMode=\"Loop\"") + "</Graph></Slot></Node>"
			+ "<Link From=\"Idle\" To=\"Tap\"/><Link From=\"Tap\" To=\"Default\"/><Link From=\"Default\" To=\"Idle\"/></Graph>", s => Face(s));
		Engine.Step();
		Assert.Equal("Idle", Current(c));
		Assert.Equal("Blink", c.GetStateMachineCurrentState("Face"));
		var blink = c.animationTarget["Blink"];
		Assert.Equal(1, blink.layer);
		Assert.Equal(new[] { "Face" }, blink.mixingTransforms.Keys.Select(t => t.name));
		Assert.Equal(0, c.animationTarget["Idle"].layer);

		c.Transition_DefaultSM_DefaultState();
		Assert.Equal("Tap", Current(c));
		Engine.RunFor(0.25f);
		Assert.InRange(Weight(c, "Tap"), 0.45f, 0.55f);
		After(0.6f, c, "Tap");
		After(0.3f, c, "Default");
		c.Transition_DefaultSM_TapState();
		Assert.Equal("Idle", Current(c));
		Engine.Step();
		Assert.Equal("Tap", Current(c));
		c.TransistionToState("Default", "NoSuchState");
		Assert.Equal("Tap", Current(c));
		After(1.1f, c, "Default");
		After(1.1f, c, "Idle");
		Assert.Equal(1f, Weight(c, "Blink"));

		Engine.RunFor(0.5f);
		c.Transition_DefaultSM_IdleState();
		Assert.NotEqual(0f, c.animationTarget["Idle"].time);
		c.Transition_DefaultSM_IdleState(true);
		Assert.Equal(0f, c.animationTarget["Idle"].time);

		c.Stop_DefaultSM(1f);
		Assert.False(c.Is_DefaultSM_Active());
		Assert.Equal("", Current(c));
		Assert.False(c.animationTarget["Blink"].enabled);
		c.Start_DefaultSM(0.5f);
		Engine.RunFor(0.25f);
		Assert.InRange(Weight(c, "Idle"), 0.45f, 0.55f);
		Assert.Equal("Blink", c.GetStateMachineCurrentState("Face"));
		Assert.Equal("", c.GetStateMachineCurrentState("NoSuchMachine"));
		Assert.Empty(Engine.Exceptions);
	}

	// The node and slot kinds that the graphs are built of, each in a graph of its own: an anim
	// list, a direction blend to two outputs and to one, and one given its multiplier before any
	// direction (no blend yet), a float blend over ranges that meet and that lie above one, and the
	// least of two floats arming a condition; a clip the character lacks is reported and left out.
	[Fact]
	public void GraphNodeAndSlotTypes()
	{
		string loop = "WrapMode=\"Loop\" Triggers=\"";
		var c = Library("<Graph Name=\"Default\">" + State("Idle", "Idle", 2, "WrapMode=\"Loop\"") + State("Both", "Both", 1)
			+ "<Node Type=\"AnimListState\" Name=\"List\"><Slot Triggers=\"List\"><Graph><Node Type=\"AnimationClip\"><Slot Clip=\"ListA\" Length=\"1\"/></Node></Graph></Slot></Node>"
			+ "<Node Type=\"BlendGraphState\" Name=\"Turn\"><Slot " + loop + "Turn\"><Graph><Node Type=\"DirectionBlend\" Guid=\"D\"><Slot/></Node>" + Clips("N", "E", "S") + "<Link Attribute=\"Heading\" To=\"D\"/><Link From=\"D.0.0\" To=\"N\"/><Link From=\"D.0.2\" To=\"E\"/></Graph></Slot></Node>"
			+ "<Node Type=\"BlendGraphState\" Name=\"Spin\"><Slot " + loop + "Spin\"><Graph><Node Type=\"DirectionBlend\" Guid=\"D\"><Slot/></Node>" + Clips("S") + "<Link Attribute=\"Heading\" To=\"D\"/><Link From=\"D.0.4\" To=\"S\"/></Graph></Slot></Node>"
			+ "<Node Type=\"BlendGraphState\" Name=\"Gain\"><Slot " + loop + "Gain\"><Graph><Node Type=\"DirectionBlend\" Guid=\"D\"><Slot/></Node>" + Clips("L", "R") + "<Link Attribute=\"Gain\" To=\"D.0.1\"/><Link From=\"D.0.0\" To=\"L\"/><Link From=\"D.0.2\" To=\"R\"/></Graph></Slot></Node>"
			+ "<Node Type=\"BlendGraphState\" Name=\"Pace\"><Slot " + loop + "Pace\"><Graph><Node Type=\"FloatBlend\" Guid=\"P\"><Slot/><Slot Min=\"0\" Max=\"2\"/><Slot Min=\"2\" Max=\"4\"/><Slot Type=\"FloatBlendEntry\" Min=\"3\" Max=\"5\"/></Node>" + Clips("A", "B", "C") + "<Link Attribute=\"Pace\" To=\"P\"/><Link From=\"P.1\" To=\"A\"/><Link From=\"P.2\" To=\"B\"/><Link From=\"P.3\" To=\"C\"/></Graph></Slot></Node>"
			+ "<Node Type=\"BlendGraphState\" Name=\"Lost\"><Slot><Graph><Node Type=\"AnimationClip\"><Slot Clip=\"Missing\"/></Node></Graph></Slot></Node>"
			+ "<Node Type=\"FloatMin\" Guid=\"M\"><Slot/></Node><Node Type=\"ConditionState\" Name=\"IfBoth\"><Slot Min=\"2\"/></Node>"
			+ "<Link Attribute=\"Left\" To=\"M.0.0\"/><Link Attribute=\"Right\" To=\"M.0.1\"/><Link From=\"M\" To=\"IfBoth\"/><Link From=\"Idle\" To=\"IfBoth\"/><Link From=\"IfBoth\" To=\"Both\"/><Link From=\"Both\" To=\"Idle\"/><Link From=\"List\" To=\"Idle\"/></Graph>");
		Engine.Step();
		Assert.Contains("Error: [Sage] Unable to find animation clip \"Missing\"!", Engine.Log);
		c.SendMessage("Trigger", "List");
		Engine.Step();
		Assert.Equal(1f, Weight(c, "ListA"));
		After(1f, c, "Idle");

		c.SendMessage("Trigger", "Turn");
		Blend(c, "Heading", 0.125f, "N", 0.5f, "E", 0.5f);
		Blend(c, "Heading", 0.5f, "E", 2f / 3f, "N", 1f / 3f);
		c.SendMessage("Trigger", "Spin");
		Blend(c, "Heading", 0.75f, "S", 1f, "S", 1f);
		c.SendMessage("Trigger", "Gain");
		Blend(c, "Gain", 0.5f, "L", 1f, "R", 1f);
		c.SendMessage("Trigger", "Pace");
		Blend(c, "Pace", 1f, "A", 1f, "B", 0f);
		Blend(c, "Pace", 2f, "A", 0.5f, "B", 0.5f);
		Blend(c, "Pace", 3.5f, "B", 0.5f, "C", 0.5f);

		c.Force_DefaultSM_IdleState(0f);
		c.SetFloat("Left", 3f);
		c.SetFloat("Right", 1f);
		Engine.Step();
		Assert.Equal("Idle", Current(c));
		c.SetFloat("Right", 5f);
		Engine.Step();
		Assert.Equal("Both", Current(c));
		Assert.Empty(Engine.Exceptions);
	}

	// Clip nodes, each named after its clip.
	static string Clips(params string[] clips)
	{
		return string.Concat(clips.Select(clip => "<Node Type=\"AnimationClip\" Guid=\"" + clip + "\"><Slot Clip=\"" + clip + "\" Length=\"1\"/></Node>"));
	}

	// Sets the attribute and, a frame on, finds the two clips at those weights.
	static void Blend(SageController c, string attribute, float value, string clip, float weight, string other, float otherWeight)
	{
		c.SetFloat(attribute, value);
		Engine.Step();
		Assert.Equal(weight, Weight(c, clip), 3);
		Assert.Equal(otherWeight, Weight(c, other), 3);
	}
}
