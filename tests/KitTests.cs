/*
 * Drives the kit's components one at a time on objects built in code, mostly with no scene loaded.
 * Pointer and touch input go in through Engine.Mouse and Engine.Touch, and each is followed by
 * Engine.Frame before anything is asserted; time passes through Engine.Wait. Most tests start from
 * Fresh, so statics and saved data from earlier tests don't carry in; the asset, file, XML and
 * email tests need no engine state and skip it. The collider assertion shows that pixel sizes
 * given to the Sprite helper become world units at 100 pixels a unit, and several expected numbers
 * below follow from that.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class KitTests {
	/// <summary>
	/// Builds an object whose SpriteRenderer holds a blank sprite of the given pixel size, adds the
	/// extra component types after it in the order passed, and returns the component of type T. T
	/// may be the renderer itself, as the slider test's fill shows.
	/// </summary>
	static T Sprite<T>(string name, int width, int height, params System.Type[] more) where T : Component {
		var g = new GameObject(name, new[] { typeof(SpriteRenderer) }.Concat(more).ToArray());
		g.GetComponent<SpriteRenderer>().sprite = Scenes.Blank(name, width, height);
		return g.GetComponent<T>();
	}

	/// <summary>
	/// A press over the button shrinks it to 0.8, and the release over it clicks once and restores
	/// 1. A press dragged 300 pixels away before release gives no click, even ten frames on. Once
	/// disabled, the button shows at half alpha and ignores clicks.
	/// </summary>
	[Fact]
	public void MButtonClicksOnReleaseOverItAndCancelsWhenSlidOff() {
		Fresh();
		Scenes.Cameras();
		var button = Sprite<MButton>("Ok", 200, 100, typeof(BoxCollider2D), typeof(MButton));
		int clicks = 0;
		button.onClick = b => clicks++;
		Engine.Frame();
		// 200 pixels at 100 a unit: after the first frame, the collider is expected to match the
		// sprite's 2-unit width.
		Assert.Equal(2, button.GetComponent<BoxCollider2D>().size.x, 3);
		// The button was never moved, so the screen point of the world origin is its centre.
		Vector3 at = Camera.main.WorldToScreenPoint(Vector3.zero);
		Engine.Mouse(at, true);
		Engine.Frame();
		Assert.Equal(0.8f, button.scaleX, 3);
		Engine.Mouse(at, false);
		Engine.Frame();
		Assert.Equal(1, clicks);
		Assert.Equal(1, button.scaleX, 3);
		Engine.Mouse(at, true);
		Engine.Frame();
		Engine.Mouse(at + new Vector3(300, 0), true);
		Engine.Frame();
		Engine.Mouse(at + new Vector3(300, 0), false);
		// Ten frames after a release off the button there is still one click and full scale: the
		// drag cancelled the press.
		Engine.Frames(10);
		Assert.Equal(1, clicks);
		Assert.Equal(1, button.scaleX, 3);
		// Disabling is expected to set alpha at once, without a frame, and a later Engine.Click
		// must not reach onClick.
		button.enable = false;
		Assert.Equal(0.5f, button.alpha);
		Engine.Click("Ok");
		Assert.Equal(1, clicks);
	}

	/// <summary>
	/// Touches are matched by fingerId. Finger 4 presses and releases over Ok for one click. It
	/// then presses again, moves onto Other and ends there, which must add no click.
	/// </summary>
	[Fact]
	public void MButtonClicksOnceForTheFingerThatPressedIt() {
		Fresh();
		Scenes.Cameras();
		var button = Sprite<MButton>("Ok", 200, 100, typeof(BoxCollider2D), typeof(MButton));
		var other = Sprite<MButton>("Other", 200, 100, typeof(BoxCollider2D), typeof(MButton));
		// Three units to the right, clear of Ok, whose 2-unit collider spans only -1..1.
		other.transform.position = new Vector3(3, 0);
		int clicks = 0;
		button.onClick = b => clicks++;
		Engine.Frame();
		Vector2 at = Camera.main.WorldToScreenPoint(Vector3.zero), off = Camera.main.WorldToScreenPoint(other.transform.position);
		Engine.Touch(new Touch { fingerId = 4, position = at, phase = TouchPhase.Began });
		Engine.Frame();
		Assert.Equal(0.8f, button.scaleX, 3);
		Engine.Touch(new Touch { fingerId = 4, position = at, phase = TouchPhase.Ended });
		Engine.Frame();
		Assert.Equal(1, clicks);
		Engine.Touch(new Touch { fingerId = 4, position = at, phase = TouchPhase.Began });
		Engine.Frame();
		Engine.Touch(new Touch { fingerId = 4, position = off, phase = TouchPhase.Moved });
		Engine.Frame();
		Engine.Touch(new Touch { fingerId = 4, position = off, phase = TouchPhase.Ended });
		Engine.Frame();
		Assert.Equal(1, clicks);
		// mapForTouch is static, so an entry left behind after Ended would carry into later
		// touches and later tests.
		Assert.Empty(MButton.mapForTouch);
	}

	/// <summary>
	/// Measures a two-sprite tree after scaling and rotating it. Then checks that a label under a
	/// parent takes its sorting settings and moves as its text grows.
	/// </summary>
	[Fact]
	public void SpritesMeasureTheirTreeAndLabelsFollowTheirText() {
		Fresh();
		var row = Sprite<MSprite>("Row", 200, 100, typeof(MSprite));
		var icon = Sprite<MSprite>("Icon", 100, 100, typeof(MSprite));
		icon.transform.SetParent(row.transform, false);
		icon.transform.localPosition = new Vector3(2, 0);
		row.scaleX = 2;
		// Locally the row spans -1..1, and the icon, 1 unit wide at x 2, spans 1.5..2.5, so the
		// tree is 3.5 wide. scaleX 2 makes that 7, while the height stays the 1 unit both sprites
		// share.
		Assert.Equal(7, row.width, 3);
		Assert.Equal(1, row.height, 3);
		row.rotation = 90;
		Assert.Equal(90, row.rotation, 3);
		row.alpha = 0.3f;
		// Alpha is expected to land in the renderer's material colour.
		Assert.Equal(0.3f, row.GetComponent<Renderer>().material.color.a);
		var label = new GameObject("Label", typeof(TextMesh), typeof(MeshRenderer), typeof(LabelResize)).AddComponent<LabelUpUi>();
		label.transform.SetParent(new GameObject("Parent").transform);
		label.transform.parent.position = new Vector3(1, 0);
		label.sortingLayerName = "UI";
		label.order = 5;
		label.text = "abcd";
		Engine.Frame();
		// The position includes the parent's x of 1, so the four-character text alone puts the
		// label 1.2 to the right.
		Assert.Equal(2.2f, label.transform.position.x, 3);
		Assert.Equal(5, label.GetComponent<MeshRenderer>().sortingOrder);
		Assert.Equal("UI", label.GetComponent<MeshRenderer>().sortingLayerName);
		label.text = "abcdefgh";
		Engine.Frame();
		// Four more characters move it 0.6 further, 0.15 for each.
		Assert.Equal(2.8f, label.transform.position.x, 3);
	}

	/// <summary>
	/// Four blank frames named f1 to f4 on a fresh engine, with one engine frame run before the
	/// caller plays them.
	/// </summary>
	static MAnimatedSprite Animation() {
		Fresh();
		var anim = new GameObject("Anim", typeof(SpriteRenderer)).AddComponent<MAnimatedSprite>();
		anim.frames = Enumerable.Range(1, 4).Select(i => Scenes.Blank("f" + i)).ToArray();
		Engine.Frame();
		return anim;
	}

	/// <summary>
	/// From frame 1, 0.2 s makes two steps to 3, so the rate is ten frames a second. The next two
	/// steps go to 4 and wrap to 1. gotoAndStop with 9, past the last of four frames, is expected
	/// to clamp to 4.
	/// </summary>
	[Fact]
	public void AnimatedSpriteLoopsAtItsFrameRate() {
		MAnimatedSprite anim = Animation();
		anim.play();
		Engine.Wait(0.2f);
		Assert.Equal(3, anim.currentFrame);
		Assert.Equal("f3", anim.GetComponent<SpriteRenderer>().sprite.name);
		Engine.Wait(0.2f);
		Assert.Equal(1, anim.currentFrame);
		anim.gotoAndStop(9);
		Assert.Equal(4, anim.currentFrame);
	}

	/// <summary>
	/// After 0.2 s of a looping play and a stop, a one-shot play of frames 1 to 4 must run its
	/// whole length, 19 to 21 engine frames, before the callback fires and playing turns false. So
	/// time spent by the earlier play is not carried into the new one.
	/// </summary>
	[Fact]
	public void AnimatedSpritePlaysOnceFromAFreshClock() {
		MAnimatedSprite anim = Animation();
		anim.play();
		Engine.Wait(0.2f);
		anim.stop();
		int frames = 0;
		bool done = false;
		anim.play(1, 4, true, a => done = true);
		while (!done && frames < 100) { Engine.Frame(); frames++; }
		Assert.InRange(frames, 19, 21);
		Assert.False(anim.playing);
	}

	/// <summary>
	/// A sequence shows its first entry at once and steps one entry per 0.1 s; the callback fires
	/// once the time after entry 4 runs out. Entry 7 names a frame that doesn't exist, so playback
	/// stops on reaching it, and a sequence whose only entry is 5 never starts.
	/// </summary>
	[Fact]
	public void AnimatedSpriteSequenceStopsAfterItsLastEntryOrABadOne() {
		MAnimatedSprite anim = Animation();
		bool done = false;
		anim.play(new[] { 2, 4 }, true, a => done = true);
		Assert.Equal(2, anim.currentFrame);
		Engine.Wait(0.1f);
		Assert.Equal(4, anim.currentFrame);
		Engine.Wait(0.1f);
		Assert.True(done);
		anim.play(new[] { 1, 7 });
		Engine.Wait(0.1f);
		Assert.False(anim.playing);
		anim.play(new[] { 5 });
		Assert.False(anim.playing);
	}

	/// <summary>
	/// Value 0.5 crops the 200-pixel fill sprite to 100. A press 50 screen pixels right of centre
	/// is expected to give 0.75, which treats the 2-unit track as 200 screen pixels: 50 adds a
	/// quarter to 0.5, and the fill becomes 150. Dragging 500 pixels further right, past the end,
	/// holds the value at 1.
	/// </summary>
	[Fact]
	public void SliderFillsToItsValueAndFollowsTheDrag() {
		Fresh();
		Scenes.Cameras();
		var slider = Sprite<MSlider>("Slider", 200, 20, typeof(BoxCollider2D), typeof(MSlider));
		slider.GetComponent<BoxCollider2D>().size = new Vector2(2, 0.2f);
		slider.fill = Sprite<SpriteRenderer>("Fill", 200, 20);
		slider.DefaultValue = 0.5f;
		float reported = -1;
		slider.onUpdate = s => reported = s.value;
		Engine.Frame();
		Assert.Equal(100, slider.fill.sprite.rect.width);
		Assert.Equal(1, slider.fill.GetComponent<Renderer>().sortingOrder);
		Vector3 at = Camera.main.WorldToScreenPoint(Vector3.zero) + new Vector3(50, 0);
		Engine.Mouse(at, true);
		Engine.Frame();
		Assert.Equal(0.75f, reported, 3);
		Assert.Equal(150, slider.fill.sprite.rect.width, 3);
		Engine.Mouse(at + new Vector3(500, 0), true);
		Engine.Frame();
		Assert.Equal(1, slider.value);
	}

	/// <summary>
	/// The first load reads the 320 by 50 image from Resources. The second must return the same
	/// cached Texture2D, and a path with no file gives null.
	/// </summary>
	[Fact]
	public void AssetsLoadEachTextureOnce() {
		Texture2D banner = MAssets.getTexture("banner/banner");
		Assert.Equal(320, banner.width);
		Assert.Equal(50, banner.height);
		Assert.Same(banner, MAssets.getTexture("banner/banner"));
		Assert.Null(MAssets.getTexture("no/such"));
	}

	/// <summary>
	/// Checks the menu's background placement, then builds a two-part strip that loops leftwards
	/// and a camera follower around a player at the origin.
	/// </summary>
	[Fact]
	public void BackgroundsCoverTheViewScrollAndCamerasFollow() {
		Start("Menu");
		// 0.5625 matches half of the 112.5-pixel banner strip found in MenuTests' layout test, at
		// 100 pixels a unit.
		Assert.Equal(0.5625f, GameObject.Find("Background").transform.position.y, 3);
		Assert.Equal(1, GameObject.Find("Background").transform.localScale.x, 3);
		GameObject.Find("Background").SetActive(false);
		var back = Scenes.Blank("part", 1280, 720);
		var camera = new GameObject("BackCamera", typeof(Camera));
		camera.GetComponent<Camera>().orthographicSize = 3.6f;
		camera.transform.position = new Vector3(0, 0, -10);
		var player = new GameObject("Player", typeof(Rigidbody2D));
		player.tag = "Player";
		player.GetComponent<Rigidbody2D>().velocity = new Vector2(-5, 0);
		var strip = new GameObject("Strip");
		// Each part is 1280 pixels wide, which is 12.8 units, the gap the strip is expected to
		// keep between them.
		Transform[] parts = Enumerable.Range(0, 2).Select(i => Sprite<MSprite>("Part" + i, 1280, 720, typeof(MSprite)).transform).ToArray();
		foreach (Transform part in parts) part.SetParent(strip.transform);
		var scrolling = strip.AddComponent<ScrollingScript>();
		scrolling.isLooping = true;
		scrolling.direction = new Vector2(-1, 0);
		Engine.Frame();
		Assert.Equal(12.8f, parts[1].position.x - parts[0].position.x, 3);
		Engine.Wait(3);
		// After 3 s the parts have swapped order. The one that went off first is expected 12.8
		// units to the right of the other, which is by then between -2.4 and -2.1.
		Assert.Equal(12.8f, parts[0].position.x - parts[1].position.x, 3);
		Assert.InRange(parts[1].position.x, -2.4f, -2.1f);
		var follower = new GameObject("Follower").AddComponent<SmoothFollow>();
		follower.target = player.transform;
		Engine.Frame();
		// With the target at the origin, the follower is expected at (0, 5, 10), turned 180
		// degrees about y to face back along -z. The vectors are compared as printed text, so the
		// rounding in ToString decides the match.
		Assert.Equal(new Vector3(0, 5, 10).ToString(), follower.transform.position.ToString());
		Assert.Equal(180, follower.transform.rotation.eulerAngles.y, 1);
	}

	/// <summary>
	/// newTimer(3, 500) is taken as three ticks 500 ms apart, so 1.6 s covers ticks at 0.5, 1.0 and
	/// 1.5 s. A finished timer started again gives nothing. A paused one gives nothing while paused
	/// and its three ticks once started again. A stopped one gives none.
	/// </summary>
	[Fact]
	public void TimerTicksPausesAndStops() {
		Fresh();
		var timer = new GameObject("Timer").AddComponent<Timer>();
		int ticks = 0;
		timer.timerHandler = t => ticks++;
		Engine.Frame();
		timer.newTimer(3, 500);
		timer.start();
		Engine.Wait(1.6f);
		Assert.Equal(3, ticks);
		timer.start();
		Engine.Wait(0.6f);
		Assert.Equal(3, ticks);
		timer.newTimer(3, 500);
		timer.start();
		timer.pause();
		Engine.Wait(0.6f);
		Assert.Equal(3, ticks);
		timer.start();
		Engine.Wait(1.6f);
		Assert.Equal(6, ticks);
		timer.newTimer(3, 500);
		timer.start();
		timer.stop();
		Engine.Wait(1.6f);
		Assert.Equal(6, ticks);
	}

	[Fact]
	public void TestMeshIsOneTriangle() {
		Fresh();
		var mesh = new GameObject("Mesh", typeof(MeshFilter), typeof(MeshRenderer), typeof(MyTestMesh));
		Engine.Frame();
		// One triangle over vertices 0, 1 and 2, the third at x -2.
		Assert.Equal(new[] { 0, 1, 2 }, mesh.GetComponent<MeshFilter>().mesh.triangles);
		Assert.Equal(-2, mesh.GetComponent<MeshFilter>().mesh.vertices[2].x);
	}

	[Fact]
	public void CsvSplitsLinesIntoRecordsAndTabsIntoCells() {
		// The test writes the file where the stub's Resources.Load looks for "table". Records
		// split at line ends and cells at tabs, and the text from a comma on is dropped, so d,x
		// reads as d. A table with no file leaves data null.
		File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "table.txt"), "a\tb\r\nc\td,x\r\n");
		var csv = new CSVReader("table");
		Assert.Equal(new[] { "a", "b" }, csv.data[0]);
		Assert.Equal(new[] { "c", "d" }, csv.data[1]);
		Assert.Null(new CSVReader("no-such-table").data);
	}

	[Fact]
	public void XmlNodesFollowPathsThroughLists() {
		// Push returns the new count, 1. Paths join keys with >, and a number step indexes a list,
		// so items>0>name goes from the root to the list, then to its first node, then to its
		// value. A missing key gives null, and Pop takes the pushed node back out.
		var item = new XMLNode { ["name"] = "first" };
		var items = new XMLNodeList();
		Assert.Equal(1, items.Push(item));
		var root = new XMLNode { ["items"] = items };
		Assert.Equal("first", root.GetValue("items>0>name"));
		Assert.Same(items, root.GetNodeList("items"));
		Assert.Same(item, root.GetNode("items>0"));
		Assert.Null(root.GetValue("missing>name"));
		Assert.Same(item, items.Pop());
		Assert.Empty(items);
	}

	[Fact]
	public void EmailCheckAndQuadraticFunction() {
		var check = new RegexUtilities();
		// Mixed-case addresses pass; an empty one, an underscore in the domain and a dot just
		// before @ fail.
		Assert.True(check.IsValidEmail("Player@Example.COM"));
		Assert.False(check.IsValidEmail(""));
		Assert.False(check.IsValidEmail("player@bad_domain"));
		Assert.False(check.IsValidEmail("player.@example.com"));
		Assert.Equal(1400, MathUtils.QuadFunc(100, 500, 0, 2, 0, 2));
		Assert.Equal(2.25f, MathUtils.QuadFunc(1f, 0f, 0f, 1.5f, 0f, 2));
	}
}
