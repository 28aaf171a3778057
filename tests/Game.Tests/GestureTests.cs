/*
 * Tests that drive simulated touch input through the inherited engine (SetTouches, Step, RunFor)
 * and check how props, FingerGestures toys, tweens and decorative scripts respond. Most tests
 * build a room with Room, place props with Prop so their fields are set before they wake, then
 * step once so the components start before any tap, swipe or hold. The outcome is read from
 * transforms, sky intensities and from audio sources found by object name. The cam field is shared
 * state: Room assigns it, and TapOn, ScreenAt and Toys read it, so those helpers need Room to have
 * run first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Taps, gestures, tweens and decorative motion.
public class GestureTests : World
{
	/// <summary>
	/// Null until Room runs; only the room-based tests and their helpers read it.
	/// </summary>
	Camera cam;

	// The room's camera ten units back, looking along +z at the props, and EasyTouch picking through it.
	void Room()
	{
		cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		// At z = -10 the camera sees every prop placed on the z = 0 plane at a depth of ten units.
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Make<EasyTouch>();
		EasyTouch.SetCamera(cam, false, true);
	}

	// A prop with a box collider at x, its fields set as the scene's inspector would before it wakes.
	static T Prop<T>(float x, Action<T> inspector = null) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		// The object stays inactive while its collider and component are added and the inspector
		// callback runs, so the component's wake-up already sees the assigned fields; reactivating
		// it at the end starts it.
		go.SetActive(false);
		go.AddComponent<BoxCollider>();
		go.transform.position = new Vector3(x, 0f, 0f);
		var prop = go.AddComponent<T>();
		inspector?.Invoke(prop);
		go.SetActive(true);
		return prop;
	}

	void TapOn(Component prop)
	{
		// Projects the prop's object through the room camera, so Room must have set cam first.
		Tap(ScreenOf(prop.gameObject, cam));
	}

	static AudioSource Dialog
	{
		// Null until an object named DialogueAudioSource exists; the leading slash limits the
		// search to root objects.
		get { return GameObject.Find("/DialogueAudioSource")?.GetComponent<AudioSource>(); }
	}

	static bool SoundPlaying
	{
		// Comparing with true turns a missing sound object into false instead of a null result.
		get { return GameObject.Find("NGUI Sound")?.GetComponent<AudioSource>().isPlaying == true; }
	}

	[Fact]
	public void TapAPropPlaysALineASoundAJiggleOrAMessage()
	{
		Room();
		var lines = new[] { Clip("line") };
		var talker = Prop<PlayDialogueOnTap>(-4f, p => p.dialogueClips = lines);
		var squeaker = Prop<PlaySFXOnTap>(-2f, p => p.sfxClips = new[] { Clip("squeak") });
		var shaker = Prop<ShakeOnTap>(0f);
		// Sparkles is not a prop and has no collider; it can only be reached through the sender's
		// message.
		var sparkles = Make<PlayParticlesOnEvent>();
		sparkles.particles = new[] { Make<ParticleSystem>() };
		var sender = Prop<SendMessageOnTap>(2f, p => { p.target = sparkles.gameObject; p.message = "PlayParticles"; });
		// The stray prop sends a message that nothing handles; the final assert checks that this
		// records no exception.
		var stray = Prop<SendMessageOnTap>(4f, p => { p.target = talker.gameObject; p.message = "NoSuchMessage"; });
		Engine.Step();

		// A corner of the screen hits no prop, so no dialogue source exists yet and no sound
		// plays.
		Tap(new Vector2(10f, 10f));
		Assert.Null(Dialog);
		Assert.False(SoundPlaying);

		TapOn(talker);
		Assert.Same(lines[0], Dialog.clip);
		Assert.True(Dialog.isPlaying);
		TapOn(squeaker);
		Assert.True(SoundPlaying);

		// The jiggle moves the local position at once, and after 1.2 seconds it has settled to
		// within 0.2 of the origin.
		TapOn(shaker);
		Assert.NotEqual(Vector3.zero, shaker.transform.localPosition);
		Engine.RunFor(1.2f);
		Assert.True(shaker.transform.localPosition.magnitude < 0.2f);

		TapOn(sender);
		Assert.True(sparkles.particles[0].isPlaying);
		TapOn(stray);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RoomLightsAndFireplaceToggleOnTap()
	{
		Room();
		var sky = Make<mset.Sky>();
		sky.masterIntensity = 0.8f;
		var lightSwitch = Prop<LightSwitch>(-3f, p => p.sky = sky);
		var rope = Prop<PullRopeInteractionLights>(0f, p => { p.sky = sky; p.sfxClip = Clip("click"); });
		var fireOn = new[] { Clip("warm") };
		var fireOff = new[] { Clip("cold") };
		var fireplace = Prop<FireplaceInteraction>(3f, p =>
		{
			p.fireOnClips = fireOn;
			p.fireOffClips = fireOff;
			p.fireLoop = Clip("crackle");
			p.light = p.gameObject.AddComponent<Light>();
			p.light.enabled = false;
		});
		// The fireplace object's AudioSource, read here so the fire loop's playing state can be
		// checked after each tap.
		var loop = fireplace.GetComponent<AudioSource>();
		Engine.Step();

		Tap(new Vector2(10f, 10f));
		// A null AppliedIntensity means nothing has written to the sky yet.
		Assert.Null(sky.AppliedIntensity);
		Assert.False(fireplace.light.enabled);

		// The switch toggles between 0.1 and the sky's own 0.8; the rope's first pull sets 0.1
		// even though the switch has just restored 0.8.
		TapOn(lightSwitch);
		Assert.Equal(0.1f, sky.AppliedIntensity);
		TapOn(lightSwitch);
		Assert.Equal(0.8f, sky.AppliedIntensity);
		TapOn(rope);
		Assert.Equal(0.1f, sky.AppliedIntensity);
		Assert.True(SoundPlaying);

		TapOn(fireplace);
		Assert.True(fireplace.light.enabled);
		Assert.True(loop.isPlaying);
		Assert.Same(fireOn[0], Dialog.clip);
		TapOn(fireplace);
		Assert.False(fireplace.light.enabled);
		Assert.False(loop.isPlaying);
		Assert.Same(fireOff[0], Dialog.clip);
	}

	// Leaving the room and coming back: the rope's light was restored, so the first pull turns it off;
	// the switch's was not, so its first tap turns it on again.
	[Fact]
	public void LightsKeepInStepWhenTheRoomComesBack()
	{
		Room();
		var sky = Make<mset.Sky>();
		// Two separate skies, so the writes made by the switch and by the rope can be checked
		// apart.
		var ropeSky = Make<mset.Sky>();
		var lightSwitch = Prop<LightSwitch>(-2f, p => p.sky = sky);
		var rope = Prop<PullRopeInteractionLights>(2f, p => p.sky = ropeSky);
		Engine.Step();
		TapOn(lightSwitch);
		TapOn(rope);
		Assert.Equal(0.1f, ropeSky.AppliedIntensity);
		lightSwitch.gameObject.SetActive(false);
		rope.gameObject.SetActive(false);
		// Disabling the rope's object has already put its sky back to 1 before anything is
		// reactivated.
		Assert.Equal(1f, ropeSky.AppliedIntensity);
		lightSwitch.gameObject.SetActive(true);
		rope.gameObject.SetActive(true);
		TapOn(rope);
		Assert.Equal(0.1f, ropeSky.AppliedIntensity);
		TapOn(lightSwitch);
		Assert.Equal(1f, sky.AppliedIntensity);
	}

	// FingerGestures with a drag recogniser whose raycaster sees through the room's camera, and physics
	// toys at rest (kinematic) at x.
	FingerTapAppliesForce[] Toys(params float[] xs)
	{
		var fingerGestures = Make<FingerGestures>();
		fingerGestures.gameObject.AddComponent<DragRecognizer>();
		fingerGestures.gameObject.AddComponent<ScreenRaycaster>().Cameras = new[] { cam };
		// Each toy starts kinematic with one collision clip, so it stays put until a drag picks it
		// up and lets it go.
		return xs.Select(x => Prop<FingerTapAppliesForce>(x, t =>
		{
			t.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			t.collisionSFX = new[] { Clip("bump") };
		})).ToArray();
	}

	// Fingers touch down, move over four frames to their ends and rest there a frame, still down.
	static void Hold(Vector2[] from, params Vector2[] to)
	{
		// Six frames in all: i = 0 is Began at the start points, i = 1 to 4 move by quarters, and
		// i = 5 repeats the end because the fraction is capped at 4/4. For example, from (0,0) to
		// (100,0) gives x = 0, 25, 50, 75, 100, 100.
		for (int i = 0; i <= 5; i++)
		{
			// Finger ids come from each start point's index, so to needs at least as many entries
			// as from.
			Engine.SetTouches(from.Select((f, id) => new Touch { fingerId = id, position = Vector2.Lerp(f, to[id], Math.Min(i, 4) / 4f), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved }).ToArray());
			Engine.Step();
		}
	}

	static void Lift()
	{
		// Touch is a struct, so the lambda edits its own copy and returns it with phase Ended for
		// one frame; touches are then cleared for one frame so the next gesture begins with no
		// fingers down.
		Engine.SetTouches(Input.touches.Select(t => { t.phase = TouchPhase.Ended; return t; }).ToArray());
		Engine.Step();
		Engine.SetTouches();
		Engine.Step();
	}

	Vector2 ScreenAt(float x, float y)
	{
		// Depth is dropped, so the result is the screen point of a world position on the z = 0
		// plane.
		var p = cam.WorldToScreenPoint(new Vector3(x, y, 0f));
		return new Vector2(p.x, p.y);
	}

	// A drag from empty space or a tap on a toy moves nothing; a dragged toy follows the finger at its
	// depth, then falls when let go and knocks on the floor.
	[Fact]
	public void DragAPhysicsToyAndDropIt()
	{
		Room();
		var toys = Toys(-2f, 2f);
		var floor = new GameObject("Floor").AddComponent<BoxCollider>();
		floor.size = new Vector3(20f, 1f, 20f);
		floor.transform.position = new Vector3(0f, -3f, 0f);
		Engine.Step();

		// The swipe starts on empty space and ends above the first toy, and the tap lands on the
		// second; neither one may release a toy.
		Swipe(new Vector2(10f, 10f), ScreenAt(-2f, 2f));
		Tap(ScreenOf(toys[1].gameObject, cam));
		Assert.All(toys, t => Assert.True(t.GetComponent<Rigidbody>().isKinematic));

		// While held, the toy stays kinematic with gravity off and sits at the finger's point on
		// the z = 0 plane, within 0.01.
		Hold(new[] { ScreenOf(toys[0].gameObject, cam) }, ScreenAt(-1f, 2f));
		var body = toys[0].GetComponent<Rigidbody>();
		Assert.True(body.isKinematic);
		Assert.False(body.useGravity);
		Assert.True(Vector3.Distance(new Vector3(-1f, 2f, 0f), toys[0].transform.position) < 0.01f);
		Lift();
		Assert.False(body.isKinematic);
		Assert.True(body.useGravity);
		// No sound plays at release; the bump is expected only once the toy has fallen onto the
		// floor.
		Assert.False(SoundPlaying);
		Engine.RunFor(1.5f);
		Assert.True(toys[0].transform.position.y < -2f);
		Assert.True(SoundPlaying);
		// The second toy was never dragged, so it keeps its starting position.
		Assert.Equal(new Vector3(2f, 0f, 0f), toys[1].transform.position);
	}

	// The filter sits on the UI camera, which sees a widget where the second toy shows.
	[Fact]
	public void KeepFingerGesturesOffWidgetsAndMultiTouch()
	{
		Room();
		var toys = Toys(-2f, 2f);
		var uiCamera = Make<FingerGesturesGlobalUIFilter>("UI Camera").gameObject.AddComponent<Camera>();
		uiCamera.transform.position = new Vector3(100f, 0f, -10f);
		var widget = new GameObject("Button").AddComponent<BoxCollider>();
		widget.gameObject.layer = LayerMask.NameToLayer("NGUI");
		widget.transform.position = new Vector3(102f, 0f, 0f);
		Engine.Step();

		// This swipe starts over the second toy, where the UI camera sees the widget, so the toy
		// must not move.
		Swipe(ScreenOf(toys[1].gameObject, cam), ScreenAt(2f, 2f));
		Assert.Equal(new Vector3(2f, 0f, 0f), toys[1].transform.position);
		Vector2 from = ScreenOf(toys[0].gameObject, cam);
		// Two fingers five pixels apart both move to the same point; as a multi-touch gesture this
		// leaves the toy in place.
		Hold(new[] { from, from + new Vector2(5f, 0f) }, ScreenAt(-2f, 2f), ScreenAt(-2f, 2f));
		Lift();
		Assert.Equal(new Vector3(-2f, 0f, 0f), toys[0].transform.position);
		// The same drag with a single finger lifts the toy to about y = 2.
		Swipe(from, ScreenAt(-2f, 2f));
		Assert.True(toys[0].transform.position.y > 1.9f);
	}

	[Fact]
	public void SpinAModelByDragging()
	{
		var turntable = Make<AutoRotateY>();
		var tumbler = Make<AutoRotateX>();
		turntable.speed = tumbler.speed = 10;
		turntable.friction = tumbler.friction = 0.5f;
		turntable.lerpSpeed = tumbler.lerpSpeed = 5f;
		Engine.Step();

		// A tap with no drag leaves both models unrotated, even after a second of running.
		Tap(new Vector2(1500f, 1200f));
		Engine.RunFor(1f);
		Assert.Equal(Quaternion.identity, turntable.transform.rotation);
		Assert.Equal(Quaternion.identity, tumbler.transform.rotation);

		// The asserts expect half a degree per pixel: a 200-pixel leftward swipe ends at 100
		// degrees about y, and the tumbler ignores horizontal motion.
		Swipe(new Vector2(1500f, 1200f), new Vector2(1300f, 1200f));
		Engine.RunFor(2f);
		Assert.Equal(100f, turntable.transform.eulerAngles.y, 1);
		Assert.Equal(Quaternion.identity, tumbler.transform.rotation);
		// A 60-pixel upward swipe ends at x = 330, which is -30 degrees, again half a degree per
		// pixel.
		Swipe(new Vector2(1300f, 1200f), new Vector2(1300f, 1260f));
		Engine.RunFor(2f);
		Assert.Equal(360f - 30f, tumbler.transform.eulerAngles.x, 1);
	}

	[Fact]
	public void DecorativeMotionSpinsAndFollows()
	{
		var carousel = Make<RotateAroundY>();
		var windmill = Make<RotateMe>();
		windmill.rotationSpeed = 90f;
		windmill.AxisX = false;
		windmill.AxisY = true;
		var roundabout = Make<RoundaboutRotate>();
		var gear = Make<RotateGearOpposite>();
		gear.target = roundabout.transform;
		var sign = Make<OverrideRotation>();
		sign.rotation = new Vector3(0f, 45f, 0f);
		sign.transform.parent = carousel.transform;
		var bird = new GameObject("Bird").transform;
		bird.position = new Vector3(0f, 0f, 10f);
		var owl = Make<SmoothLookAt>();
		owl.target = bird;
		var idle = Make<SmoothLookAt>();
		var rig = new GameObject("Raw").transform;
		rig.position = new Vector3(4f, 0f, 0f);
		rig.eulerAngles = new Vector3(0f, 350f, 0f);
		var follower = Make<DampedCamera>();
		follower.rawCamera = rig;
		follower.transform.eulerAngles = new Vector3(0f, 10f, 0f);
		// The bird moves to +x after 0.5 seconds, and the assertions are made after 3 seconds in
		// total.
		Engine.RunFor(0.5f);
		bird.position = new Vector3(10f, 0f, 0f);
		Engine.RunFor(2.5f);

		// Expected rates over 3 seconds: the carousel 40 degrees a second, the windmill its 90,
		// and the roundabout -20 about z, which the gear mirrors as +20 (60 degrees).
		Assert.Equal(120f, carousel.transform.eulerAngles.y, 1);
		Assert.Equal(270f, windmill.transform.eulerAngles.y, 1);
		Assert.Equal(300f, roundabout.transform.eulerAngles.z, 1);
		Assert.Equal(60f, gear.transform.eulerAngles.z, 1);
		// The sign keeps its world yaw of 45 even though its parent, the carousel, has turned.
		Assert.Equal(45f, sign.transform.eulerAngles.y, 1);
		// The owl ends facing the bird's new position on +x (yaw 90); the idle looker has no
		// target and stays at identity.
		Assert.Equal(90f, owl.transform.eulerAngles.y, 0);
		Assert.Equal(Quaternion.identity, idle.transform.rotation);
		// The follower ends at the rig's x of 4 and turns from yaw 10 to the rig's 350.
		Assert.Equal(4f, follower.transform.position.x, 1);
		Assert.Equal(350f, follower.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void DecorativeFlickerAndTextureCycles()
	{
		var candles = new[] { Make<Light>("Candle"), Make<Light>("Candle") };
		foreach (var light in candles)
		{
			light.color = new Color(0.5f, 0.4f, 0.2f, 1f);
			light.gameObject.AddComponent<CandleLight>();
		}
		// The names are out of order: frames[0] is f2, frames[1] is f0 and frames[2] is f1.
		var frames = new[] { "f2", "f0", "f1" }.Select(n => new Texture2D(4, 4) { name = n }).ToArray();
		var shared = new Material(Shader.Find("Unlit/Texture"));
		var screens = new[] { Make<MeshRenderer>(), Make<MeshRenderer>() };
		foreach (var screen in screens)
		{
			screen.sharedMaterial = shared;
		}
		var animator = screens[0].gameObject.AddComponent<TextureAnimator>();
		animator.speed = 15f;
		animator.textures = frames;
		// This animator has no textures of its own; it shares the material with screens[0], so it
		// shows whatever that animator writes.
		screens[1].gameObject.AddComponent<TextureAnimator>().textures = new Texture[0];
		var book = Make<MeshRenderer>();
		// The book gets its own copy of the material, so its flips never reach the shared one.
		book.sharedMaterial = new Material(shared);
		book.gameObject.AddComponent<TextureFlipBook>().textures = frames;

		Engine.Step(3);
		// After three steps the shared material shows frames[1] (f0) while the book shows f1;
		// after four more, shared shows frames[0] (f2) and the book shows f0.
		Assert.Same(frames[1], screens[1].sharedMaterial.mainTexture);
		Assert.Equal("f1", book.material.mainTexture.name);
		Engine.Step(4);
		Assert.Same(frames[0], shared.mainTexture);
		Assert.Equal("f0", book.material.mainTexture.name);
		// Each candle's red stays near 1.0, within 1.9 to 2.1 times the 0.5 it was set to, and the
		// two candles differ from each other.
		Assert.All(candles, c => Assert.InRange(c.color.r / 0.5f, 1.9f, 2.1f));
		Assert.NotEqual(candles[0].color, candles[1].color);
	}

	static Mesh Points(int count)
	{
		// Builds count vertices along the x axis; Points(3) gives (0,0,0), (1,0,0) and (2,0,0).
		return new Mesh { vertices = Enumerable.Range(0, count).Select(i => new Vector3(i, 0f, 0f)).ToArray() };
	}

	[Fact]
	public void DecorativeParticlesAnimationsAndTimedDestroy()
	{
		var cloud = Make<ParticleSystem>().gameObject.AddComponent<ParticleMeshSwap>();
		cloud.meshes = new[] { Points(3), Points(4) };
		var empty = Make<ParticleSystem>().gameObject.AddComponent<ParticleMeshSwap>();
		empty.meshes = new[] { Points(2), new Mesh() };
		var robot = Make<Animator>();
		robot.AddState("Idle", null);
		robot.AddState("Default", null);
		robot.gameObject.AddComponent<ResetAnimationOnEnable>();
		var nozzle = new GameObject("Nozzle").AddComponent<ParticleSystem>();
		nozzle.transform.parent = robot.transform;
		nozzle.gameObject.AddComponent<PaintSprayController>();
		var puppet = Make<SkinnedMeshSubstitute>();
		puppet.replacementMesh = Points(5);
		for (int i = 0; i < 2; i++)
		{
			new GameObject("Skin").AddComponent<SkinnedMeshRenderer>().transform.parent = puppet.transform;
		}
		var sparkle = new GameObject("Sparkle");
		sparkle.SetActive(false);
		sparkle.AddComponent<DeadTime>().deadTime = 0.5f;
		var burst = new GameObject("Burst");
		burst.SetActive(false);
		var effect = new GameObject("Effect");
		burst.transform.parent = effect.transform;
		burst.AddComponent<DeadTime>().destroyRoot = true;
		sparkle.SetActive(true);
		burst.SetActive(true);
		Engine.Step();

		// At start the cloud shows four particles and the swap with an empty mesh shows none.
		Assert.Equal(4, cloud.GetComponent<ParticleSystem>().Particles.Length);
		Assert.Empty(empty.GetComponent<ParticleSystem>().Particles);
		Tap(new Vector2(100f, 100f));
		// After a tap the cloud holds the three points of Points(3), the third at (2,0,0), and the
		// other swap holds two; a second tap leaves that one at two.
		Assert.Equal(new Vector3(2f, 0f, 0f), cloud.GetComponent<ParticleSystem>().Particles[2].position);
		Assert.Equal(3, cloud.GetComponent<ParticleSystem>().Particles.Length);
		Assert.Equal(2, empty.GetComponent<ParticleSystem>().Particles.Length);
		Tap(new Vector2(100f, 100f));
		Assert.Equal(2, empty.GetComponent<ParticleSystem>().Particles.Length);

		robot.Play("Idle");
		robot.gameObject.SetActive(false);
		robot.gameObject.SetActive(true);
		// Playing Idle and then disabling and re-enabling the object must leave the animator in
		// Default.
		Assert.True(robot.GetCurrentAnimatorStateInfo(0).IsName("Default"));
		robot.SetFloat("PaintSpray", 0.5f);
		Engine.Step();
		// The asserts expect a spray value of 0.5 to give an emission rate of 50, and a value of 3
		// to give no more than 100.
		Assert.Equal(50f, nozzle.emission.rate.constantMax);
		robot.SetFloat("PaintSpray", 3f);
		Engine.Step();
		Assert.Equal(100f, nozzle.emission.rate.constantMax);

		// Each of the two skinned renderers under the puppet must end up with the replacement
		// mesh.
		Assert.All(puppet.GetComponentsInChildren<SkinnedMeshRenderer>(), r => Assert.Same(puppet.replacementMesh, r.sharedMesh));
		Engine.RunFor(0.4f);
		// Unity's overloaded == reports destroyed objects as null; the burst is destroyed only
		// after more time has passed, and it takes its root, the effect, with it.
		Assert.True(sparkle == null);
		Assert.False(effect == null);
		Engine.RunFor(1f);
		Assert.True(effect == null);
	}

	// A gate on its panel at x, with its labels and a key; the key's label is set before each press.
	static T Gate<T>(float x, Action<T, UILabel, UILabel> inspector) where T : Component
	{
		var panel = Make<UIPanel>();
		panel.transform.localPosition = new Vector3(x, 0f, 0f);
		var gate = new GameObject(typeof(T).Name);
		// Kept inactive while it is parented under the panel and the inspector assigns its two
		// labels, in the order entered text, then target as words.
		gate.SetActive(false);
		gate.transform.parent = panel.transform;
		var component = gate.AddComponent<T>();
		inspector(component, Make<UILabel>(), Make<UILabel>());
		gate.SetActive(true);
		return component;
	}

	static void Press(Component gate, string digit)
	{
		// A fresh key with a child label holding the digit is built for each press; sending
		// OnClick makes the key message its target with OnNumberPressed.
		var key = Make<UIButtonMessage>("Key");
		key.target = gate.gameObject;
		key.functionName = "OnNumberPressed";
		Make<UILabel>().transform.parent = key.transform;
		key.GetComponentInChildren<UILabel>().text = digit;
		key.SendMessage("OnClick");
	}

	// A wrong code at the parents' gate shakes its panel for half a second; the gate stays shut.
	[Fact]
	public void GoKitShakesTheParentGateOnAWrongCode()
	{
		var gate = Gate<AgeGateManager>(5f, (g, entered, words) => { g.textEnteredLabel = entered; g.targetAsWords = words; });
		var sofia = Gate<AgeGateSofia>(-5f, (g, entered, words) => { g.textEnteredLabel = entered; g.targetAsWords = words; });
		Engine.Step();
		foreach (var (component, target) in new[] { (gate as Component, gate.targetString), (sofia, sofia.targetString) })
		{
			for (int i = 0; i < 3; i++)
			{
				// The digit always differs from the target's first character ("2" if it starts
				// with '1', otherwise "1"), so every code entered is wrong.
				Press(component, target[0] == '1' ? "2" : "1");
			}
		}
		Engine.Step(2);
		var panels = new[] { gate.transform.parent, sofia.transform.parent };
		var rest = new[] { new Vector3(5f, 0f, 0f), new Vector3(-5f, 0f, 0f) };
		// Two steps in, each panel sits between 1e-4 and 0.15 from its rest position, so the shake
		// has begun and stays small.
		Assert.All(new[] { 0, 1 }, i => Assert.InRange(Vector3.Distance(rest[i], panels[i].localPosition), 1e-4f, 0.15f));
		Engine.RunFor(0.5f);
		// After half a second both panels are back exactly at rest and the entered text is
		// cleared.
		Assert.Equal(rest, panels.Select(p => p.localPosition));
		Assert.True(gate.isActiveAndEnabled && sofia.isActiveAndEnabled);
		Assert.Equal("", gate.textEnteredLabel.text);
	}

	// The lever swings out and back on a press, even with an empty bowl (nothing pours); a press
	// mid-swing starts it again from rest. The light switch flips to its new angle.
	[Fact]
	public void GoKitSwingsTheLeverAndFlipsTheLightSwitch()
	{
		var machine = new GameObject("Machine");
		// The machine stays inactive while all of the controller's references are assigned, then
		// is activated once they are set.
		machine.SetActive(false);
		machine.AddComponent<UIPanel>();
		var cupcakes = machine.AddComponent<CupcakeController>();
		cupcakes.frostingCheckbox = Make<UIToggle>();
		cupcakes.sprinklesCheckbox = Make<UIToggle>();
		cupcakes.cupcakeClickCollider = Make<BoxCollider>();
		cupcakes.icingColours = new Color[4];
		cupcakes.icingBowlSprite = Make<UISprite>();
		cupcakes.boxTexture = Make<UITexture>();
		cupcakes.gearsAnim = Make<UISpriteAnimation>();
		cupcakes.spoutAnim = Make<UISpriteAnimation>();
		cupcakes.frostingStateSprites = cupcakes.frostingHighlightStateSprites = cupcakes.sprinkleStateSprites = new UISprite[0];
		cupcakes.sfxCupcakeLever = Clip("clunk");
		machine.SetActive(true);
		var lever = Make<CupcakeHandle>();
		lever.cupcakes = cupcakes;
		var sky = Make<mset.Sky>();
		var lights = Make<OverrideAmbientLight>();
		lights.sky = sky;
		lights.lightSwitchTransform = new GameObject("Switch").transform;
		lights.lightOffNoPumpkinCarvedClips = new[] { Clip("dark") };
		Engine.Step();

		// Half a second after the press the lever is at 349 degrees, that is -11 about z.
		lever.SendMessage("OnPress", true);
		Engine.RunFor(0.5f);
		Assert.Equal(349f, lever.transform.eulerAngles.z, 0);
		// A release followed by a new press starts the swing again; after one more second the
		// lever is at 338, that is -22, and it is back at rest 1.1 seconds later.
		lever.SendMessage("OnPress", false);
		lever.SendMessage("OnPress", true);
		Engine.RunFor(1f);
		Assert.Equal(338f, lever.transform.eulerAngles.z, 0);
		Engine.RunFor(1.1f);
		Assert.Equal(Quaternion.identity, lever.transform.localRotation);
		Assert.False(SoundPlaying);

		// Turning the light off sets the sky to 0.1, plays the dark clip on the dialogue source
		// and stores a switch angle of -35, which reads back as 325 degrees.
		lights.EnableAmbientLight(false);
		Engine.RunFor(0.2f);
		Assert.Equal(0.1f, sky.AppliedIntensity);
		Assert.Equal("dark", Dialog.clip.name);
		Assert.Equal(-35f, lights.lightSwitchRot);
		Assert.Equal(325f, lights.lightSwitchTransform.localEulerAngles.x, 1);
		lights.EnableAmbientLight(true);
		Engine.RunFor(0.2f);
		// Turning it on again restores 1 and rotates the switch to +35.
		Assert.Equal(1f, sky.AppliedIntensity);
		Assert.Equal(35f, lights.lightSwitchTransform.localEulerAngles.x, 1);
	}

	// A tap is a touch lifted soon, near where it began: a drag over the prop, or a long press, plays no
	// line; a finger that wobbles a little still taps.
	[Fact]
	public void APropTakesOnlyAShortStillTouchAsATap()
	{
		Room();
		var talker = Prop<PlayDialogueOnTap>(0f, p => p.dialogueClips = new[] { Clip("line") });
		Engine.Step();
		Vector2 at = ScreenOf(talker.gameObject, cam);
		// A 40-pixel move counts as a drag, so no line plays.
		Swipe(at, at + new Vector2(0f, 40f));
		// The finger is held still for a second before lifting, which counts as a long press and
		// plays no line.
		Hold(new[] { at }, at);
		Engine.RunFor(1f);
		Lift();
		Assert.Null(Dialog);
		// An 8-by-8 pixel wobble is still close enough to count as a tap and plays the line.
		Swipe(at, at + new Vector2(8f, 8f));
		Assert.Equal("line", Dialog.clip.name);
	}
}
