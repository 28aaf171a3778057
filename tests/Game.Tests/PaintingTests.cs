using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Experimental.Networking;
using Xunit;
using Brush = FingerPainting.Brush;
using Pic = ColouringManager.PictureId;

// Finger painting. The painting panel is built as the scene holds it: the UI root and its
// camera, the canvas with its own camera and render target, the tool toggles, the magic wand and
// the managers it talks to; a picture is chosen and the panel switched on, as the menus do.
public class PaintingTests : World
{
	FingerPainting fp;
	ColouringManager cm;
	GameObject panel;
	Camera ui;
	ButtonSetBrushSize pen, magic, camera;
	MagicWandProgressBar wand;
	UIToggle symmetry;

	static readonly Color Red = new Color(1f, 0f, 0f, 1f);

	// A screen point on the canvas at (u, v); the canvas spans the middle 768 pixels of the screen.
	static Vector2 At(float u, float v)
	{
		return new Vector2(1024f + (u - 0.5f) * 768f, 768f + (v - 0.5f) * 768f);
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	// The asset bundle that holds the pictures' line and magic images, as PNG bytes.
	static AssetBundle Bundle(params string[] names)
	{
		string file = Path.Combine(Engine.DataPath, "paintbundle");
		Directory.CreateDirectory(Engine.DataPath);
		byte[] png = new Texture2D(4, 4).EncodeToPNG();
		using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
		{
			foreach (string name in names)
			{
				using (var s = zip.CreateEntry(name + ".bytes").Open())
				{
					s.Write(png, 0, png.Length);
				}
			}
		}
		var www = UnityWebRequest.GetAssetBundle("file://" + file, 0, 0);
		var op = www.Send();
		Engine.RunUntil(() => op.isDone);
		return ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
	}

	ButtonSetBrushSize Tool(GameObject tray, string name, Action<Brush> set = null)
	{
		var tool = Child<ButtonSetBrushSize>(tray, name);
		tool.gameObject.AddComponent<UIToggle>().group = 1;
		var b = new Brush { brushSize = 0.02f, brushSpacing = 0.05f, brushTextures = new Texture[] { new Texture2D(2, 2) } };
		set?.Invoke(b);
		tool.Brush = b;
		return tool;
	}

	// A picture's colouring info as the colouring manager holds it.
	ColouringManager.ColouringInfo Info(Pic pic)
	{
		var info = new ColouringManager.ColouringInfo
		{
			pictureId = pic, colouringLineImageResourceName = "Lines", baseSkinPaintingTexResourceName = "Magic",
			revealObjectPrefab = Engine.MakeAsset(new GameObject("Model")), revealAnimationName = "", updateBools = new bool[3]
		};
		cm.GetCurrentColouringInfoDictionary()[pic] = info;
		return info;
	}

	// The panel with the picture's colouring info; the panel is still off.
	ColouringManager.ColouringInfo Build(Pic pic = Pic.Mickey)
	{
		FingerPainting.instance = null;
		GeometryStickerManager.instance = null;
		Make<MMCHUpdateManager>();
		Make<SceneManager>().sceneDescriptions = new SceneManager.SceneDescription[0];
		cm = Make<ColouringManager>();
		cm.enabled = false;
		cm.blitFromPictureToTextureMaterial = new Material((Shader)null);
		cm.loadedBundle = Bundle("Lines", "Magic", "Dots", "Stripes");
		var info = Info(pic);
		var stickers = new GameObject("GeometryStickers");
		stickers.AddComponent<GeometryStickerManager>();
		stickers.AddComponent<ScreenRaycaster>().enabled = false;
		stickers.AddComponent<DragRecognizer>().enabled = false;
		Make<EasyTouch>();
		Make<FingerGestures>();
		FingerGestures.GlobalTouchFilter = null;

		var root = Make<UIRoot>("UI Root");
		ui = Child<Camera>(root.gameObject, "Camera");
		ui.orthographic = true;
		ui.orthographicSize = 1f;
		ui.transform.position = new Vector3(0f, 0f, -10f);
		ui.gameObject.AddComponent<UICamera>();

		panel = Child(ui.gameObject, "!PaintingPanel");
		panel.SetActive(false);
		panel.AddComponent<UIPanel>();
		Child<Light>(Child(panel, "RevealLightRig"), "Light");
		var canvas = Child(panel, "FingerPaintingPrefab");
		canvas.AddComponent<MeshFilter>().sharedMesh = Square();
		canvas.AddComponent<Camera>();
		canvas.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		fp = canvas.AddComponent<FingerPainting>();
		foreach (var f in typeof(FingerPainting).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.IsDefined(typeof(SerializeField), false) && f.FieldType == typeof(Material)))
		{
			f.SetValue(fp, new Material((Shader)null) { name = f.Name });
		}
		fp.paintingUVSpaceTransform = Child(panel, "UVSpace").transform;
		fp.paintingUVSpaceTransform.position = new Vector3(-0.5f, -0.5f, 0f);
		fp.blankPrePaintedTexture = new Texture2D(2, 2);
		fp.particleTrail = Child<ParticleSystem>(panel, "Trail");

		var tray = Child(panel, "Tools");
		fp.defaultBrushButton = pen = Tool(tray, "Pen");
		fp.magicPaintingButton = magic = Tool(tray, "Magic", b => typeof(Brush).GetField("_brushColour", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(b, new Color(1f, 1f, 1f, 0f)));
		fp.cameraButton = camera = Tool(tray, "Camera", b => b.isCamera = true);
		fp.symmetryCheckbox = symmetry = Child<UIToggle>(panel, "Symmetry");
		fp.carvingTool = Child(tray, "Carving");
		fp.snowmanTool = Tool(tray, "Snowman", b => b.isSnowmanTool = true).gameObject;
		fp.snowflakeTool = Child(tray, "Snowflake");
		var wrapping = Child<ToolbarOption>(tray, "WrappingPaper");
		wrapping.gameObject.AddComponent<UIToggle>();
		Child<UISprite>(wrapping.gameObject, "Sprite").spriteName = "wrap_0001s";
		wrapping.wheelSelector = Child<WheelSelectorRotate>(panel, "Wheel");
		wrapping.wheelSelector.optionSets = new GameObject[0];
		fp.wrappingPaperTool = wrapping.gameObject;
		foreach (string name in new[] { "confirmClearPopup", "imageSavedPopup", "takePictureButton", "reverseCameraButton", "rightSideControls" })
		{
			typeof(FingerPainting).GetField(name).SetValue(fp, Child(panel, name));
		}

		wand = Child<MagicWandProgressBar>(panel, "Wand");
		wand.gameObject.AddComponent<TweenScale>();
		Child<UISprite>(wand.gameObject, "ColouredWand");
		Child<UISprite>(wand.gameObject, "GreyWand");
		wand.fingerPainting = fp;
		fp.magicWandProgressBar = wand;
		fp.SetInstance();
		return info;
	}

	// The menus choose the picture and switch the panel on.
	void Open(Pic pic = Pic.Mickey)
	{
		fp.OnSelectPicture(pic);
		panel.SetActive(true);
		Engine.Step();
	}

	// The quads drawn from now on, with the frame's strokes.
	static GL.Quad[] Drawn(Action act)
	{
		GL.Quads.Clear();
		act();
		Engine.Step();
		return GL.Quads.ToArray();
	}

	static Vector2 Centre(GL.Quad q)
	{
		return new Vector2((q.vertices[0].x + q.vertices[2].x) / 2f, (q.vertices[0].y + q.vertices[2].y) / 2f);
	}

	static void Finger(TouchPhase phase, params Vector2[] at)
	{
		Engine.SetTouches(at.Select((p, i) => new Touch { fingerId = i, position = p, phase = phase, tapCount = 1 }).ToArray());
		Engine.Step();
	}

	static float[] Xs(GL.Quad[] quads)
	{
		return quads.Select(q => (float)Math.Round(Centre(q).x, 2)).ToArray();
	}

	string[] Saved(string folder)
	{
		return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.png") : new string[0];
	}

	// A stroke, a tap, a tap off the canvas; undo, redo, clear and save.
	[Fact]
	public void PaintWithAFinger()
	{
		Build();
		Open();
		// Five moves of 0.12 each, filled at the brush's spacing.
		Assert.Equal(Enumerable.Range(1, 10).Select(k => (float)Math.Round(0.2 + 0.06 * k, 2)), Xs(Drawn(() => Swipe(At(0.2f, 0.5f), At(0.8f, 0.5f)))));
		var tap = Drawn(() => Tap(At(0.5f, 0.9f))).Single();
		Assert.Equal(new Vector2(0.5f, 0.9f), Centre(tap));
		Assert.Equal(0.02f, tap.vertices[2].x - 0.5f, 4);
		Assert.Equal(Red, tap.colors[0]);
		float magic = wand.currentValue;
		Assert.Empty(Drawn(() => Tap(At(1.3f, 0.5f))));
		Assert.Equal(magic, wand.currentValue);

		Assert.Equal(10, Drawn(fp.Rewind).Length);
		Assert.Equal(new Vector2(0.5f, 0.9f), Centre(Drawn(fp.FastForward).Single()));
		fp.Clear();
		Assert.Empty(Drawn(fp.Rewind));
		Assert.Equal(0f, wand.currentValue);

		Swipe(At(0.2f, 0.2f), At(0.4f, 0.2f));
		fp.Save();
		Engine.Step();
		var files = Saved(ColouringManager.GetGalleryFolderPath());
		Assert.Equal(2, files.Length);
		var png = new Texture2D(2, 2);
		png.LoadImage(File.ReadAllBytes(files.Single(f => !f.Contains("TN_"))));
		Assert.Equal(20, png.width);
		Assert.True(fp.imageSavedPopup.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// Undo takes the strokes back last first, redo brings them back in the order they were undone
	// from, and a new stroke forgets what was undone.
	[Fact]
	public void UndoAndRedoKeepTheStrokesOrder()
	{
		Build();
		Open();
		foreach (float v in new[] { 0.2f, 0.5f, 0.8f })
		{
			Swipe(At(0.2f, v), At(0.3f, v), 1);
		}
		Assert.Equal(new[] { 0.2f, 0.5f }, Drawn(fp.Rewind).Select(q => (float)Math.Round(Centre(q).y, 2)).Distinct());
		Assert.Equal(new[] { 0.2f }, Drawn(fp.Rewind).Select(q => (float)Math.Round(Centre(q).y, 2)).Distinct());
		Assert.Equal(new[] { 0.5f }, Drawn(fp.FastForward).Select(q => (float)Math.Round(Centre(q).y, 2)).Distinct());
		Assert.Equal(new[] { 0.8f }, Drawn(fp.FastForward).Select(q => (float)Math.Round(Centre(q).y, 2)).Distinct());
		Assert.Empty(Drawn(fp.FastForward));
		Drawn(fp.Rewind);
		Swipe(At(0.2f, 0.1f), At(0.3f, 0.1f), 1);
		Assert.Empty(Drawn(fp.FastForward));
	}

	// With the symmetry box ticked each point is drawn with its mirror across the canvas's middle.
	[Fact]
	public void SymmetryMirrorsEachPoint()
	{
		Build().isSymmetrical = true;
		Open();
		Assert.True(symmetry.gameObject.activeSelf);
		symmetry.value = true;
		var xs = Xs(Drawn(() => Swipe(At(0.1f, 0.5f), At(0.4f, 0.5f), 2)));
		Assert.Equal(new[] { 0.15f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f }, xs.OrderBy(x => x));
		Assert.Equal(new[] { 0.3f, 0.7f }, Xs(Drawn(() => Tap(At(0.3f, 0.5f)))));
	}

	// Two fingers spread zoom in on the canvas and moved together pan it; a stroke then lands on
	// the zoomed part, with a brush made smaller with the zoom.
	[Fact]
	public void TwoFingersZoomAndPan()
	{
		Build();
		Open();
		Finger(TouchPhase.Began, At(0.4f, 0.5f), At(0.6f, 0.5f));
		Finger(TouchPhase.Moved, At(0.2f, 0.5f), At(0.8f, 0.5f));
		Assert.Equal(1f - 307.2f / 30f / 25f, fp.zoom, 3);
		Finger(TouchPhase.Moved, At(0.1f, 0.5f), At(0.7f, 0.5f));
		Assert.Equal(0.0768f, fp.zoomOffset.x, 4);
		Finger(TouchPhase.Ended, At(0.1f, 0.5f), At(0.7f, 0.5f));
		Engine.SetTouches();
		var q = Drawn(() => Tap(At(0.5f, 0.5f))).Single();
		Assert.Equal(0.5f * fp.zoom + 0.0768f, Centre(q).x, 3);
		Assert.Equal(0.02f * fp.zoom, q.vertices[2].x - Centre(q).x, 3);
	}

	// The finger lifted past its last move still draws up to where it was lifted.
	[Fact]
	public void StrokeReachesWhereTheFingerLifts()
	{
		Build();
		Open();
		var xs = Xs(Drawn(() =>
		{
			Finger(TouchPhase.Began, At(0.2f, 0.5f));
			Finger(TouchPhase.Moved, At(0.3f, 0.5f));
			Finger(TouchPhase.Ended, At(0.4f, 0.5f));
		}));
		Assert.Equal(0.4f, xs.Last());
	}

	// A splatter brush scatters its rate of points round the finger at each move and lift; the magic brush (clear
	// colour) and the carving tool draw with their own materials; the 3-D sticker and splatter-top
	// tools do not paint.
	[Fact]
	public void SpecialBrushesDrawTheirOwnWay()
	{
		Build();
		Open();
		pen.Brush.randomRange = 0.05f;
		var splat = Drawn(() => Swipe(At(0.5f, 0.5f), At(0.6f, 0.5f), 1));
		Assert.Equal(12, splat.Length);
		Assert.All(splat, q => Assert.InRange(Vector2.Distance(Centre(q), new Vector2(0.6f, 0.5f)), 0f, 0.0501f));
		pen.Brush.randomRange = 0f;

		magic.GetComponent<UIToggle>().value = true;
		Assert.Equal("brushMaterialMagicTemplate", Drawn(() => Tap(At(0.5f, 0.5f))).Single().material.name);
		magic.Brush.isCarvingTool = true;
		Assert.Equal("brushMaterialCarving", Drawn(() => Tap(At(0.5f, 0.5f))).Single().material.name);
		magic.Brush.isGeoSticker = true;
		Assert.Empty(Drawn(() => Swipe(At(0.2f, 0.5f), At(0.8f, 0.5f))));
		magic.Brush.isGeoSticker = false;
		magic.Brush.isSplatterTop = true;
		Assert.Empty(Drawn(() => Swipe(At(0.2f, 0.5f), At(0.8f, 0.5f))));
	}

	// A flat square facing the UI camera, with uvs and normals, one unit across.
	static Mesh Square()
	{
		var n = new Vector3(0f, 0f, -1f);
		return new Mesh
		{
			vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f) },
			triangles = new[] { 0, 1, 2, 0, 2, 3 },
			uv = new[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) },
			normals = new[] { n, n, n, n }
		};
	}

	// A pencil as its prefab holds it, under a holder as the wheels' prefabs have it.
	static GameObject Pencil(bool tint = false)
	{
		var holder = new GameObject("Holder");
		holder.AddComponent<UISprite>();
		var pencil = Child<PencilButtonSetBrushColour>(holder, "PencilButtonPrefab");
		pencil.tintSprite = tint;
		pencil.gameObject.AddComponent<UIToggle>();
		pencil.gameObject.AddComponent<UIPlaySound>();
		pencil.gameObject.AddComponent<UISprite>();
		Child<UISprite>(pencil.gameObject, "TintedPencilSprite");
		Child<UISprite>(pencil.gameObject, "ColourHighlight");
		return Engine.MakeAsset(holder);
	}

	// The pencils of the colour wheel, a tinted pencil, the brush size button, the colour picker
	// (a release that did not start on it is let be) that adds its colour to the swatch, and the
	// current colour shown.
	[Fact]
	public void BrushSizePencilsAndColours()
	{
		Build();
		var wheel = Child<CreateWheelColourButtons>(panel, "ColourWheel");
		wheel.colors = new[] { new Color(0f, 0f, 1f, 0.5f), Color.green };
		wheel.spriteNames = new[] { "blue", "green" };
		wheel.spriteNamesSelected = new[] { "blueOn", "greenOn" };
		wheel.audioClips = new[] { Clip("blue"), Clip("green") };
		wheel.basePencilButton = Pencil();
		var tinted = Pencil(true).transform.GetChild(0);
		tinted.Find("TintedPencilSprite").GetComponent<UISprite>().color = Color.yellow;
		tinted = NGUITools.AddChild(panel, tinted.gameObject).transform;
		var size = Child<SetBrushSize>(panel, "Big");
		size.brushScale = 2f;
		var current = Child<UISprite>(panel, "Current");
		current.gameObject.AddComponent<CurrentColourDisplay>();
		var swatch = Child<CreateColourSwatch>(panel, "Swatch");
		swatch.gameObject.AddComponent<UIGrid>();
		swatch.colors = new[] { Color.white };
		swatch.baseColourButton = Pencil();
		var picker = Child<ColourPicker>(panel, "Picker");
		picker.transform.position = new Vector3(1f, 0.5f, 0f);
		picker.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
		picker.gameObject.AddComponent<MeshCollider>().sharedMesh = Square();
		var orange = new Texture2D(2, 2);
		orange.SetPixels32(Enumerable.Repeat(new Color32(255, 128, 0, 255), 4).ToArray());
		picker.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		picker.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", orange);
		picker.uiCam = ui;
		picker.colourSwatch = swatch;
		Open();

		var pencils = wheel.GetComponentsInChildren<PencilButtonSetBrushColour>();
		Assert.Equal(new[] { "blue", "green" }, pencils.Select(p => p.transform.Find("TintedPencilSprite").GetComponent<UISprite>().spriteName));
		Assert.Equal(-180f, pencils[1].transform.parent.localEulerAngles.z - 360f, 3);
		pencils[0].SendMessage("OnClick");
		size.SendMessage("OnClick");
		var q = Drawn(() => Tap(At(0.5f, 0.5f))).Single();
		Assert.Equal(Color.blue, q.colors[0]);
		Assert.Equal(0.04f, q.vertices[2].x - 0.5f, 3);
		Assert.Equal(Color.blue, current.color);
		tinted.SendMessage("OnClick");
		Assert.Equal(Color.yellow, Drawn(() => Tap(At(0.5f, 0.5f))).Single().colors[0]);

		Tap(At(0.5f, 0.5f));
		Assert.True(picker.gameObject.activeSelf);
		Finger(TouchPhase.Began, ScreenOf(picker.gameObject, ui));
		Assert.Equal((Color)new Color32(255, 128, 0, 255), fp.currentActiveColour);
		Finger(TouchPhase.Ended, ScreenOf(picker.gameObject, ui));
		Engine.SetTouches();
		Engine.Step();
		Assert.False(picker.gameObject.activeSelf);
		Assert.Equal(current.color, pen.Brush.brushColour);
		Assert.Equal(new[] { Color.white, current.color }, swatch.GetComponentsInChildren<PencilButtonSetBrushColour>().Select(p => (Color)p.untintedColour));
		Assert.Empty(Engine.Exceptions);
	}

	// A pattern or sticker button's prefab, the button under the given path.
	static GameObject PatternButton(string path = "ObjectButton")
	{
		var root = new GameObject("PatternButton");
		var button = root;
		foreach (string part in path.Split('/'))
		{
			button = Child(button, part);
		}
		button.AddComponent<SelectPatternButton>();
		button.AddComponent<UIToggle>();
		button.AddComponent<UIPlaySound>();
		button.AddComponent<SpawnSnowmanStickerButton>();
		Child<UISprite>(button, "ObjectSprite");
		return Engine.MakeAsset(root);
	}

	static T Swatch<T>(GameObject panel, params string[] sprites) where T : Component
	{
		var swatch = Child<T>(panel, typeof(T).Name);
		swatch.gameObject.AddComponent<UIGrid>();
		typeof(T).GetField("spriteNames")?.SetValue(swatch, sprites);
		typeof(T).GetField("audioClips")?.SetValue(swatch, sprites.Select(n => Clip(n)).ToArray());
		return swatch;
	}

	static T[] Buttons<T>(Component swatch) where T : Component
	{
		return swatch.GetComponentsInChildren<T>(true);
	}

	static void Click(Component button)
	{
		button.SendMessage("OnClick");
	}

	// The pattern and sticker swatches and wheels (a pattern chosen twice is kept, a reversed wheel
	// keeps sprites and patterns paired, a pattern button is off while its pattern isn't chosen), a
	// preset wheel that mixes both, the stained glass pencils and the backgrounds, each tapped as NGUI
	// sends it.
	[Fact]
	public void PatternsStickersPresetsStainedGlassAndBackgrounds()
	{
		Build();
		var patterns = Swatch<CreatePatternSwatch>(panel, "dots", "stripes");
		patterns.patternNames = new[] { "Dots", "Stripes" };
		patterns.basePatternButton = PatternButton();
		var star = new Texture2D(2, 2);
		var stickers = Swatch<CreateStickerSwatch>(panel, "star");
		stickers.stickerTextures = new[] { star };
		stickers.baseStickerButton = PatternButton();
		var spoked = Swatch<CreateSpokedWheelButtons>(panel, "zee", "moon");
		spoked.patternTextures = new[] { new Texture2D(2, 2), star };
		spoked.patternNames = new string[0];
		spoked.zeeAudioClip = spoked.audioClips[0];
		spoked.zedAudioClip = Clip("zed");
		spoked.hackReverseTheDataAtRuntimeStupid = true;
		spoked.basePatternButton = PatternButton();
		PlayerPrefs.SetString("YourLanguageKey", "en");
		PlayerPrefs.SetString("YourLocaleKey", "GB");
		var mixed = Swatch<CreateWheelPatternButtons>(panel, "sun", "stripes");
		mixed.patternTextures = new[] { star, null };
		mixed.patternNames = new[] { "", "Stripes" };
		mixed.basePatternButton = mixed.baseButtonForSecondTypeOfButtonWhichReallyArePatterns = PatternButton("OffsetToEdge/ObjectButton");
		mixed.buttonsChangeToPatternsAtIndex = 1;
		mixed.overrideAllToolValuesSoToolsCanBeMixed = true;
		mixed.stickerToolValues = camera;
		mixed.patternToolValues = magic;
		var spokedPatterns = Swatch<CreateSpokedWheelButtons>(panel, "dots", "stripes");
		spokedPatterns.typeToCreate = CreateSpokedWheelButtons.TypeToCreate.Patterns;
		var wheelPatterns = Swatch<CreateWheelPatternButtons>(panel, "dots", "stripes");
		wheelPatterns.typeToCreate = CreateWheelPatternButtons.TypeToCreate.Patterns;
		foreach (dynamic reversed in new Component[] { spokedPatterns, wheelPatterns })
		{
			reversed.patternNames = new[] { "Dots", "Stripes" };
			reversed.patternTextures = new Texture2D[0];
			reversed.hackReverseTheDataAtRuntimeStupid = true;
			reversed.basePatternButton = PatternButton(reversed is CreateWheelPatternButtons ? "OffsetToEdge/ObjectButton" : "ObjectButton");
		}
		var glass = Swatch<CreateWheelColourButtonsStainedGlass>(panel, "white", "blue");
		glass.spriteNamesSelected = glass.spriteNames;
		glass.colors = new[] { Color.white, Color.blue };
		glass.stainedGlassColoured = new Texture2D(2, 2);
		glass.stainedGlassGreyscale = new Texture2D(2, 2);
		glass.basePencilButton = Pencil();
		var pencil = glass.basePencilButton.transform.GetChild(0).gameObject;
		UnityEngine.Object.DestroyImmediate(pencil.GetComponent<PencilButtonSetBrushColour>());
		pencil.AddComponent<SetStainedGlass>();
		pencil.AddComponent<ButtonSetBrushSize>().Brush = new Brush { brushTextures = new Texture[] { star } };
		pencil.GetComponent<UIToggle>().group = 1;
		var bluePencil = Buttons<PencilButtonSetBrushColour>(NGUITools.AddChild(panel, Pencil()).transform)[0];
		bluePencil.untintedColour = Color.blue;
		var hearts = new Texture2D(2, 2);
		Resources.Add("DocPatterns/Hearts", hearts);
		var heartsButton = Child<PatternButton>(panel, "Hearts");
		heartsButton.gameObject.AddComponent<UIToggle>();
		heartsButton.overridePattern = true;
		heartsButton.patternName = "Hearts";
		var backgrounds = Swatch<CreateBackgroundSwatch>(panel);
		backgrounds.backgroundTextures = new Texture[] { new Texture2D(2, 2), new Texture2D(2, 2) };
		backgrounds.setBackgroundButtonPrefab = Engine.MakeAsset(new GameObject("Background"));
		backgrounds.setBackgroundButtonPrefab.AddComponent<SetBackgroundButton>();
		Open();

		Click(Buttons<SelectPatternButton>(patterns)[1]);
		var stripes = pen.Brush.patternTexture;
		Assert.Equal(4, stripes.width);
		Assert.Same(stripes, Drawn(() => Tap(At(0.5f, 0.5f))).Single().material.GetTexture("_PatternTex"));
		Click(Buttons<SelectPatternButton>(patterns)[0]);
		Click(Buttons<SelectPatternButton>(patterns)[0]);
		Engine.Step();
		Assert.True(stripes == null);
		Assert.True(pen.Brush.patternTexture != null);
		Assert.False(heartsButton.GetComponent<UIToggle>().value);
		Click(heartsButton);
		Assert.Same(hearts, pen.Brush.patternTexture);
		Click(Buttons<SelectPatternButton>(stickers).Single());
		Assert.Same(star, Drawn(() => Tap(At(0.5f, 0.5f))).Single().material.mainTexture);

		Assert.False(spoked.gameObject.activeSelf);
		Assert.Equal(new[] { star, spoked.patternTextures[1] }, Buttons<SelectPatternButton>(spoked).Select(b => b.brush));
		Assert.Equal(new[] { "moon", "zed" }, Buttons<UIPlaySound>(spoked).Select(b => b.audioClip.name));
		// Reversed pattern wheels keep each sprite with its own pattern.
		foreach (var reversed in new Component[] { spokedPatterns, wheelPatterns })
		{
			Assert.Equal(new[] { "stripesStripes", "dotsDots" }, Buttons<SelectPatternButton>(reversed).Select(b => b.GetComponentInChildren<UISprite>(true).spriteName + b.patternName));
		}

		var mixedButtons = Buttons<SelectPatternButton>(mixed);
		Assert.Same(star, mixedButtons[0].brush);
		Assert.Equal("Stripes", mixedButtons[1].patternName);
		Click(mixedButtons[1]);
		Assert.Same(magic.Brush, pen.Brush);
		Assert.NotNull(magic.Brush.patternTexture);

		var glassPencils = Buttons<SetStainedGlass>(glass);
		Click(glassPencils[0]);
		Engine.Step();
		Assert.Same(glassPencils[0].brush, ButtonSetBrushSize.GetActiveBrushTool());
		Click(bluePencil);
		var q = Drawn(() => Tap(At(0.5f, 0.5f))).Single();
		Assert.Equal(Color.white, q.colors[0]);
		Assert.Same(glass.stainedGlassColoured, q.material.GetTexture("_PatternTex"));
		Click(glassPencils[1]);
		Assert.True(glassPencils[1].brush.Brush.overlayBlend);
		Assert.Same(glass.stainedGlassGreyscale, glassPencils[1].brush.Brush.patternTexture);

		var bg = Buttons<SetBackgroundButton>(backgrounds);
		Click(bg[1]);
		Assert.Same(backgrounds.backgroundTextures[1], fp.GetComponent<Renderer>().material.GetTexture("_BackgroundTex"));
		Assert.Empty(Engine.Exceptions);
	}

	static GameObject Off(GameObject parent, string name)
	{
		var go = Child(parent, name);
		go.SetActive(false);
		return go;
	}

	// The tool options that switch the wheel's option set (the wrapping paper one set by the
	// picture, also one chosen while the painting is off), the endless tray with its seasonal and
	// soap tools and copies either side, its prescroll, the sliding secondary panels (the open one
	// chosen again stays) and the soap tool's unlock.
	[Fact]
	public void ToolTrayWheelOptionsEndlessTrayAndPanels()
	{
		Build(Pic.MMCHWinterGiftsLeft);
		MMCHUpdateManager.instance.currentActiveUpdate = MMCHUpdateManager.UpdateName.Winter;
		PlayerPrefs.SetInt("SoapEnabled", 1);
		var wrapping = fp.wrappingPaperTool.GetComponent<ToolbarOption>();
		var sets = new[] { "Colours", "MMPNP", "MMCH" }.Select(n => Child(panel, n)).ToArray();
		wrapping.wheelSelector.optionSets = sets;
		wrapping.GetComponent<UIToggle>().group = 2;
		wrapping.GetComponent<UIToggle>().value = true;
		var colours = Child<UIToggle>(fp.carvingTool.transform.parent.gameObject, "ColoursOption");
		colours.group = 2;
		Child<UISprite>(colours.gameObject, "Sprite").spriteName = "colours_0001s";
		colours.gameObject.AddComponent<ToolbarOption>().wheelSelector = wrapping.wheelSelector;

		var view = Child<UIPanel>(panel, "ScrollView");
		view.clipRange = new Vector4(0f, 0f, 300f, 100f);
		view.gameObject.AddComponent<UIScrollView>();
		var endless = Child<EndlessScroll>(view.gameObject, "Endless");
		endless.enabled = false;
		endless.parentPanel = view;
		endless.toolsGroup = Child(endless.gameObject, "Tools");
		endless.toolsGroup.AddComponent<UITable>();
		var brushes = Enumerable.Range(0, 3).Select(i => Tool(endless.toolsGroup, "Brush" + i)).ToArray();
		endless.christmasTools = new[] { Off(endless.toolsGroup, "Xmas") };
		endless.halloweenTools = new[] { Child(endless.toolsGroup, "Halloween") };
		endless.soapTool = Off(endless.toolsGroup, "Soap");
		foreach (var t in endless.toolsGroup.GetComponentsInChildren<Transform>(true).Skip(1))
		{
			t.gameObject.AddComponent<UISprite>();
		}
		endless.enabled = true;
		endless.gameObject.AddComponent<TweenToolsPrescroll>();
		var bar = Child<UIScrollBar>(panel, "Bar");
		bar.gameObject.AddComponent<TweenToolsPrescroll_Custom>();
		var secondary = Child<SecondaryPanelManager>(panel, "Secondary");
		secondary.secondaryPanels = new[] { Child<TweenPosition>(panel, "ColourPanel").gameObject, Child<TweenPosition>(panel, "PatternPanel").gameObject };
		var select = secondary.secondaryPanels.Select((p, i) => Child<SelectSecondaryPanel>(panel, "Select" + i)).ToArray();
		select[1].selection = SecondaryPanelManager.SecondarySelection.pattern;
		var unlock = Child<UnlockSoapTool>(panel, "Unlock");
		unlock.SoapTool = Off(panel, "DocSoap");
		Open(Pic.MMCHWinterGiftsLeft);

		Assert.Equal(new[] { false, true, false }, sets.Select(g => g.activeSelf));
		Assert.False(wrapping.baseSprite.gameObject.activeSelf);
		Click(colours);
		Engine.Step();
		Assert.Equal(new[] { true, false, false }, sets.Select(g => g.activeSelf));
		Assert.True(wrapping.baseSprite.gameObject.activeSelf);

		Assert.True(endless.christmasTools[0].activeSelf);
		Assert.False(endless.halloweenTools[0].activeSelf);
		Assert.True(endless.soapTool.activeSelf && unlock.SoapTool.activeSelf);
		var copies = endless.transform.Cast<Transform>().Where(t => t.name.EndsWith("Left") || t.name.EndsWith("Right")).ToArray();
		Assert.Equal(new[] { -500f, 500f }, copies.Select(t => t.localPosition.x - endless.toolsGroup.transform.localPosition.x));
		Click(copies[0].Find("Brush1").GetComponent<UIToggle>());
		Assert.Same(brushes[1], ButtonSetBrushSize.GetActiveBrushTool());

		float start = view.transform.localPosition.x;
		float least = start;
		for (int i = 0; i < 120; i++)
		{
			Engine.Step();
			least = Math.Min(least, view.transform.localPosition.x);
		}
		Assert.Equal(start - 400f, least, 0);
		Assert.Equal(start, view.transform.localPosition.x, 0);
		Assert.Equal(0f, bar.value);
		view.GetComponent<UIScrollView>().MoveRelative(new Vector3(-550f, 0f, 0f));
		Engine.Step();
		Assert.Equal(start - 50f, view.transform.localPosition.x, 0);

		Click(select[0]);
		Click(select[1]);
		Click(select[1]);
		Assert.Equal(new[] { AnimationOrTween.Direction.Reverse, AnimationOrTween.Direction.Forward }, secondary.secondaryPanels.Select(p => p.GetComponent<TweenPosition>().direction));

		Info(Pic.Mickey);
		fp.enabled = false;
		fp.OnSelectPicture(Pic.Mickey);
		Assert.Equal(WheelSelectorRotate.WheelToolOptionSet.WrappingPaperMMCH, wrapping.optionSet);
		Assert.Empty(Engine.Exceptions);
	}

	static string Line()
	{
		var voice = GameObject.Find("/DialogueAudioSource")?.GetComponent<AudioSource>();
		return voice != null && voice.isPlaying ? voice.clip.name : null;
	}

	static bool Sfx()
	{
		var sound = GameObject.Find("/NGUI Sound")?.GetComponent<AudioSource>();
		return sound != null && sound.isPlaying;
	}

	// The painting's 3-D model as its prefab holds it, away from the UI: a square body on its +x
	// side facing the paint camera's node.
	static GameObject Model()
	{
		var model = new GameObject("MickeyModel");
		model.AddComponent<Animation>();
		var body = Child(model, "Body");
		body.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
		body.AddComponent<MeshFilter>().sharedMesh = Square();
		body.AddComponent<MeshRenderer>();
		body.AddComponent<MeshCollider>().sharedMesh = Square();
		Child(model, "uvCamera").transform.localPosition = new Vector3(5f, 0f, 0f);
		model.transform.position = new Vector3(100f, 0f, 0f);
		return Engine.MakeAsset(model);
	}

	// The snowman picture: its model, the plane that stickers are dragged from, and a prefab for
	// each 3-D sticker.
	ColouringManager.ColouringInfo Snowman()
	{
		var info = Info(Pic.MMCHWinterSnowman);
		info.isSnowman = info.revealEffectEnabled = true;
		info.revealObjectPrefab = Model();
		info.revealMayaOrthoCameraWidth = 2f;
		var plane = new GameObject("StickerPlane");
		plane.AddComponent<GeometryStickerBackgroundPlane>();
		plane.AddComponent<BoxCollider>();
		fp.geometryStickerBackgroundPlanePrefab = Engine.MakeAsset(plane);
		GeometryStickerManager.instance.geometryStickerPrefabs = Enum.GetNames(typeof(GeometrySticker.GeometryStickerId)).Select(n =>
		{
			var sticker = new GameObject(n);
			sticker.AddComponent<GeometrySticker>();
			sticker.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			return Engine.MakeAsset(sticker);
		}).ToArray();
		return info;
	}

	// Painting fills the wand; pressed before it is full it only says so; full, it shows the
	// 3-D model turning, the character speaks, and the menu moves on with the painting saved.
	[Fact]
	public void MagicWandRevealsTheModel()
	{
		var info = Build();
		info.revealEffectEnabled = true;
		info.revealObjectPrefab = Model();
		var done = wand.gameObject.AddComponent<ButtonPaintingDone>();
		done.currentPanel = panel.GetComponent<UIPanel>();
		done.nextPanel = Off(ui.gameObject, "RoomPanel").AddComponent<UIPanel>();
		var sound = wand.gameObject.AddComponent<MagicWandSound>();
		sound.fingerPainting = fp;
		sound.incompleteClipsMickey = new[] { Clip("keep painting") };
		sound.audioClipMickeyFirstTime = new[] { Clip("you did it") };
		Open();

		Tap(At(0.5f, 0.5f));
		Assert.True(wand.currentValue < 1f);
		Click(wand);
		Assert.Equal("keep painting", Line());
		Engine.Step();
		Assert.True(panel.activeSelf);
		Assert.False(fp.spawned3DModel.activeSelf);

		Swipe(At(0.2f, 0.2f), At(0.8f, 0.8f), 30);
		for (int i = 0; i < 9 && wand.currentValue < 1f; i++)
		{
			Tap(At(0.1f * i, 0.5f));
		}
		Assert.Equal(1f, wand.currentValue);
		Click(wand);
		Assert.Equal("you did it", Line());
		Assert.True(fp.spawned3DModel.activeSelf);
		Assert.Equal(0f, fp.GetComponent<Renderer>().material.GetFloat("_colouringStrength"));
		var body = fp.spawned3DModel.transform.Find("Body");
		Engine.RunFor(2.5f);
		Assert.Equal(90f, body.localEulerAngles.y, 0);
		Engine.RunFor(2.5f);
		Assert.False(panel.activeSelf);
		Assert.True(done.nextPanel.gameObject.activeSelf);
		Assert.True(File.Exists(ColouringManager.GetPictureFileName(Pic.Mickey)));
		Assert.Equal(1f, PlayerPrefs.GetFloat("Magic_Mickey"));
		Assert.Empty(Engine.Exceptions);
	}

	// The wand starts at the picture's saved level; a touch adds a tenth and drawing 0.14 a
	// second while the brush lays points; crossing full rings once, fills the sprite and pulses; idle half a minute, it nags
	// with the line for how full it is; a held finger keeps it quiet; clear empties it.
	[Fact]
	public void WandFillsWhilePaintingAndNagsWhenIdle()
	{
		Build().MagicLevel = 0.5f;
		wand.barCompleteAt = 0.8f;
		wand.wandBecameChargedSFX = Clip("ding");
		wand.wandBecameChargedClips = new[] { Clip("wand ready") };
		wand.mickeyNotFullNagClips = new[] { Clip("paint more") };
		Open();
		var fill = wand.transform.Find("ColouredWand").GetComponent<UISprite>();
		Assert.Equal(0.4f, fill.fillAmount, 4);
		Swipe(At(0.1f, 0.5f), At(0.9f, 0.5f), 15);
		Assert.Equal(0.6f + 0.07f, wand.currentValue, 3);
		Swipe(At(0.1f, 0.1f), At(0.1f, 0.1f), 30);
		Assert.Equal(0.77f, wand.currentValue, 3);
		Tap(At(0.5f, 0.5f));
		Assert.False(Sfx());
		Assert.False(wand.tweenScale.enabled);
		Tap(At(0.5f, 0.5f));
		Assert.True(Sfx());
		Assert.Equal(1f, wand.currentValue);
		Assert.Equal(1f, fill.fillAmount);
		Assert.True(wand.tweenScale.enabled);
		Engine.RunFor(29f);
		Assert.Null(Line());
		Engine.RunFor(1.5f);
		Assert.Equal("wand ready", Line());

		fp.Clear();
		Engine.SetTouches(new Touch { fingerId = 0, position = At(2f, 2f), phase = TouchPhase.Stationary });
		Engine.RunFor(32f);
		Assert.Null(Line());
		Engine.SetTouches();
		Engine.RunFor(31f);
		Assert.Equal("paint more", Line());
		Assert.Equal(0f, fill.fillAmount);
	}

	// The camera tool shows the webcam on the canvas; a touch paints nothing; the picture button
	// stamps the whole frame into the page, fills the wand and goes back to the pen, which stops the
	// webcam; the other button switches to the other camera.
	[Fact]
	public void PhotoBrushStampsTheWebcamPicture()
	{
		Build();
		Open();
		Click(camera.GetComponent<UIToggle>());
		Engine.Step();
		var webcam = (WebCamTexture)fp.GetComponent<Renderer>().material.mainTexture;
		Assert.True(webcam.isPlaying);
		Assert.True(fp.takePictureButton.activeSelf && fp.reverseCameraButton.activeSelf);
		Assert.False(wand.gameObject.activeSelf);
		Assert.Empty(Drawn(() => Tap(At(0.5f, 0.5f))));
		var q = Drawn(fp.TakeCameraPicture).Single();
		Assert.Equal(new[] { Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(1f, 1f, 0f), new Vector3(0f, 1f, 0f) }, q.vertices.Select(v => new Vector3(v.x, v.y, 0f)));
		Assert.Equal(new Vector2(640f / 1024f, 480f / 512f), q.texCoords[2]);
		Assert.Equal(1f, wand.currentValue);
		Engine.Step();
		Assert.True(pen.GetComponent<UIToggle>().value);
		Assert.True(wand.gameObject.activeSelf);
		Assert.False(webcam.isPlaying);

		Click(camera.GetComponent<UIToggle>());
		Engine.Step();
		fp.ReverseCamera();
		Engine.Step();
		var other = (WebCamTexture)fp.GetComponent<Renderer>().material.mainTexture;
		Assert.True(webcam == null);
		Assert.True(other.isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	// The menus leave the painting and come back with another picture.
	void Reopen(Pic pic)
	{
		panel.SetActive(false);
		Open(pic);
	}

	// The first symmetrical, carving, snowman and snowflake picture each plays its tutorial movie,
	// once; a carving picture starts on the magic brush with its carving tool shown.
	[Fact]
	public void TutorialMoviesPlayOnFirstUse()
	{
		Build(Pic.MMCHGardenPumpkinA).isCarveable = true;
		Info(Pic.Mickey).isSymmetrical = true;
		Snowman();
		Info(Pic.DocHolidaySnowflake1).isCarveable = true;
		Info(Pic.MMCHKitchenPumpkinA).isCarveable = true;
		fp.snowflakeTutorialMovie = "Snowflake.mp4";
		Open(Pic.MMCHGardenPumpkinA);
		Assert.True(magic.GetComponent<UIToggle>().value);
		Assert.True(fp.carvingTool.activeSelf);
		foreach (var pic in new[] { Pic.Mickey, Pic.MMCHWinterSnowman, Pic.DocHolidaySnowflake1, Pic.MMCHKitchenPumpkinA, Pic.MMCHGardenPumpkinA, Pic.Mickey })
		{
			Reopen(pic);
			Assert.Equal(pic == Pic.DocHolidaySnowflake1, fp.snowflakeTool.activeSelf);
		}
		string folder = Application.persistentDataPath + "/Tutorials/";
		Assert.Equal(new[] { "MMPNP_Tutorial_Halloween_Minnie.mp4", "MMPNP_Tutorial_Symmetry.mp4", "MIX_MMPP_snowmanTutorial_EN.mp4", "Snowflake.mp4", "MMPNP_Tutorial_Halloween_Mickey.mp4" }.Select(m => folder + m), Handheld.PlayedMovies);
		Assert.Empty(Engine.Exceptions);
	}

	// The sticker button picks the sticker; a drag from the plane behind the snowman brings one out:
	// dropped on the snowman it sticks to the body, dropped beside it falls away and is gone. The
	// stuck ones are kept when the painting is left and come back on the model when it is opened
	// again, and on the decorated copy in the room, without colliders; clear takes them off.
	[Fact]
	public void SnowmanStickersStickFallAndComeBack()
	{
		Build(Pic.MMCHWinterSnowman);
		var info = Snowman();
		var carrot = Child<SpawnSnowmanStickerButton>(panel, "CarrotButton");
		carrot.geometryStickerId = GeometrySticker.GeometryStickerId.Carrot;
		Open(Pic.MMCHWinterSnowman);
		Click(carrot);
		Click(fp.snowmanTool.GetComponent<UIToggle>());
		Engine.Step();
		Vector2 body = ScreenOf(fp.spawned3DModel.transform.Find("Body").gameObject, fp.spawnedCamera);
		Vector2 beside = body + new Vector2(300f, 0f);
		Swipe(beside, body);
		var stuck = fp.spawned3DModel.GetComponentsInChildren<GeometrySticker>().Single();
		Assert.Equal("Carrot(Clone)", stuck.name);
		Assert.Equal("Body", stuck.transform.parent.name);
		Assert.Equal(100f, stuck.transform.position.x, 3);
		Swipe(beside, beside + new Vector2(0f, 200f));
		Assert.Equal(2, NGUITools.FindActive<GeometrySticker>().Length);
		Engine.RunFor(2.1f);
		Assert.Single(NGUITools.FindActive<GeometrySticker>());
		Assert.Empty(Drawn(() => Tap(beside)));

		Reopen(Pic.MMCHWinterSnowman);
		Assert.Equal("Body", fp.spawned3DModel.GetComponentsInChildren<GeometrySticker>().Single().transform.parent.name);
		var room = UnityEngine.Object.Instantiate(info.revealObjectPrefab);
		room.AddComponent<AddGeometryDecals>();
		Engine.Step();
		Assert.Single(room.GetComponentsInChildren<GeometrySticker>());
		Assert.Empty(room.GetComponentsInChildren<Collider>());
		fp.Clear();
		Engine.Step();
		Assert.Empty(NGUITools.FindActive<GeometrySticker>());
		Assert.Empty(Engine.Exceptions);
	}

	// The sticker dragged over the snowman picture (NGUI's drag) shows green with its model placed
	// where it meets the 3-D model under it, and red off it.
	[Fact]
	public void StickerDraggedOntoTheModel()
	{
		Build(Pic.MMCHWinterSnowman);
		Snowman();
		var sticker = Child<StickerPinchTwist>(panel, "Sticker");
		sticker.gameObject.AddComponent<UISprite>();
		sticker.modelPrefab = Engine.MakeAsset(new GameObject("Bow"));
		UICamera.currentCamera = ui;
		UICamera.currentTouchID = 0;
		Open(Pic.MMCHWinterSnowman);
		Engine.Step();
		var sprite = sticker.GetComponent<UISprite>();
		var bow = GameObject.Find("Bow(Clone)");
		Assert.Equal(Color.green, sprite.color);
		Assert.Equal(100f, bow.transform.position.x, 3);
		sticker.SendMessage("OnDrag", new Vector2(0.6f, 0f));
		sticker.SendMessage("OnDrag", new Vector2(0.6f, 0f));
		Engine.Step();
		Assert.Equal(0.6f, sticker.transform.position.x, 3);
		Assert.Equal(Color.red, sprite.color);
		UICamera.currentTouchID = -100;
		Assert.Empty(Engine.Exceptions);
	}

	// The painting screen's first-time line plays once; the extra line plays on Doc's picture while
	// it has never been coloured (leaving the painting colours it), and each opening counts as a
	// view of the screen.
	[Fact]
	public void VoiceHintsOnThePaintingScreen()
	{
		Build(Pic.Doc);
		Info(Pic.Mickey);
		Child<PaintScreenDialog>(panel, "Dialog").firstTimeClips = new[] { Clip("welcome") };
		var extra = Child<PaintingScreenExtraDialogue>(panel, "Extra");
		extra.fingerPainting = fp;
		extra.firstMickeySelectToolClip = Clip("pick a tool");
		fp.docPrePaintedTexture = new Texture2D(2, 2);
		var lines = new[] { Pic.Mickey, Pic.Doc, Pic.Doc }.Select(pic =>
		{
			Reopen(pic);
			string line = Line();
			Engine.RunFor(1f);
			return line;
		});
		Assert.Equal(new[] { "welcome", "pick a tool", null }, lines.ToArray());
		Assert.Equal(3, Cytera.DMOAnalytics.DMOAnalytics.SharedAnalytics.Events.Count(e => e.Key == "page_view" && (string)e.Value["location"] == "painting_screen"));
	}

	// The model's copies get its second uvs, the linear mapping spans the mesh's bounds, the
	// colouring texture and a material are passed on, and the paint camera's cube is hidden.
	[Fact]
	public void PaintableModelUtilities()
	{
		var source = Make<MeshFilter>("Garland");
		source.sharedMesh = Square();
		source.sharedMesh.uv2 = new[] { new Vector2(1f, 1f), new Vector2(1f, 0f), Vector2.zero, Vector2.zero };
		var copies = new[] { Make<MeshFilter>("Copy"), Make<MeshFilter>("Copy") };
		foreach (var c in copies)
		{
			c.sharedMesh = Square();
		}
		var copy = new GameObject("Copier");
		copy.SetActive(false);
		var uvs = copy.AddComponent<CopyUVsToDuplicates>();
		uvs.source = source;
		uvs.duplicates = new[] { copies[0] };
		var garland = copy.AddComponent<UpdateGarlandUV>();
		garland.source = source;
		garland.duplicates = new[] { copies[1] };
		var linear = new GameObject("Linear");
		linear.SetActive(false);
		linear.AddComponent<MeshFilter>().sharedMesh = new Mesh
		{
			vertices = new[] { Vector3.zero, new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 2f), new Vector3(0f, 0f, 2f) },
			triangles = new[] { 0, 1, 2, 0, 2, 3 }
		};
		linear.AddComponent<SkinnedMeshRenderer>();
		linear.AddComponent<ObjectLinearMeshUVs>();
		var painted = Make<MeshRenderer>("Painted");
		painted.sharedMaterial = new Material((Shader)null);
		painted.sharedMaterial.SetTexture("_ColouringTex", new Texture2D(2, 2));
		var other = new GameObject("Other");
		other.SetActive(false);
		other.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		other.AddComponent<GetColouringTexFromOtherObject>().otherObject = painted;
		var instance = other.AddComponent<InstanceMaterial>();
		instance.Material = new Material((Shader)null) { name = "Shiny" };
		var shared = other.GetComponent<Renderer>().sharedMaterial;
		copy.SetActive(true);
		linear.SetActive(true);
		other.SetActive(true);
		Engine.Step();
		Assert.All(copies, c => Assert.Equal(source.sharedMesh.uv2, c.mesh.uv2));
		Assert.Equal(new[] { "1,1.03", "0,1.03", "0,0.03", "1,0.03" }, linear.GetComponent<SkinnedMeshRenderer>().sharedMesh.uv.Select(u => Math.Round(u.x, 2) + "," + Math.Round(u.y, 2)));
		Assert.Same(painted.sharedMaterial.GetTexture("_ColouringTex"), shared.GetTexture("_ColouringTex"));
		Assert.Equal("Shiny", other.GetComponent<Renderer>().sharedMaterial.name);

		var info = Build();
		info.revealEffectEnabled = true;
		info.revealObjectPrefab = Model();
		Child<MeshRenderer>(info.revealObjectPrefab, "CameraCube");
		Open();
		Assert.False(fp.spawned3DModel.transform.Find("CameraCube").GetComponent<Renderer>().enabled);
		Assert.Empty(Engine.Exceptions);
	}
}
