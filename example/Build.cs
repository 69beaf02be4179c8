using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

// Small helpers that keep the scene builders short.
public static class Build {
	static Transform scene;

	// Builds a scene as Unity loads one: its objects wait under an inactive holder, so every one
	// exists and is active before the first Awake runs; then they become root objects.
	public static void Scene(System.Action build) {
		scene = Obj("Scene", null, null, false).transform;
		Transform holder = scene;
		try { build(); }
		finally {
			scene = null;
			holder.gameObject.SetActive(true);
			foreach (Transform t in holder) t.SetParent(null, false);
			Object.DestroyImmediate(holder.gameObject);
		}
	}

	public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (!active) go.SetActive(false);
		if (parent == null) parent = scene;
		if (parent != null) go.transform.SetParent(parent, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 pos, string tag = null, bool active = true) {
		GameObject go = Obj(name, parent, tag, active);
		go.transform.localPosition = pos;
		return go;
	}

	// The object at that path below root, made where missing.
	public static Transform Path(Transform root, string path) {
		foreach (string part in path.Split('/')) {
			Transform c = root.Find(part);
			root = c != null ? c : Obj(part, root).transform;
		}
		return root;
	}

	public static T Add<T>(GameObject go) where T : Component {
		return go.AddComponent<T>();
	}

	// A new object carrying one component.
	public static T New<T>(string name, Transform parent = null, string tag = null) where T : Component {
		return Obj(name, parent, tag).AddComponent<T>();
	}

	public static Text Text(string name, Transform parent, string text = "", bool active = true) {
		Text t = New<Text>(name, parent);
		t.text = text;
		if (!active) t.gameObject.SetActive(false);
		return t;
	}

	public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true) {
		Button b = New<Button>(name, parent);
		Add<Image>(b.gameObject);
		if (onClick != null) b.onClick.AddListener(onClick);
		if (!active) b.gameObject.SetActive(false);
		return b;
	}

	public static Toggle Toggle(string name, Transform parent, bool isOn, UnityAction<bool> onChange = null) {
		Toggle t = New<Toggle>(name, parent);
		t.isOn = isOn;
		if (onChange != null) t.onValueChanged.AddListener(onChange);
		return t;
	}

	public static Image Image(string name, Transform parent, bool active = true) {
		Image i = New<Image>(name, parent);
		if (!active) i.gameObject.SetActive(false);
		return i;
	}

	public static Slider Slider(string name, Transform parent, float max, float value) {
		Slider s = New<Slider>(name, parent);
		s.maxValue = max;
		s.value = value;
		return s;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false) {
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	// A flat n by n grid of vertices a unit wide, centred, in two triangles per cell.
	public static Mesh Grid(int n) {
		Vector3[] v = new Vector3[n * n];
		for (int i = 0; i < v.Length; i++) v[i] = new Vector3(i % n, 0f, i / n) / (n - 1) - new Vector3(0.5f, 0f, 0.5f);
		int[] t = new int[(n - 1) * (n - 1) * 6];
		for (int c = 0, k = 0; c < (n - 1) * (n - 1); c++) {
			int a = c / (n - 1) * n + c % (n - 1);
			foreach (int d in new int[] { 0, n, 1, 1, n, n + 1 }) t[k++] = a + d;
		}
		Mesh m = new Mesh();
		m.vertices = v;
		m.triangles = t;
		return m;
	}

	public static AudioSource Audio(GameObject go, AudioClip clip = null) {
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = clip;
		return a;
	}

	// A silent sound of that length, so sources that play it are playing for that time.
	public static AudioClip Clip(string name, float seconds = 1f) {
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	// A clip that only carries its length (what BearAttack, WolfAttack and PauseManager read).
	public static AnimationClip Anim(string name, float length) {
		AnimationClip c = new AnimationClip();
		c.name = name;
		c.length = length;
		return c;
	}

	// The game's persistent objects, as MainMenu holds them: "GM" (AppLovin sends its events to
	// that name) with GameManager and its mixer, and the music. Made once, outside any scene
	// holder, at once awake; they survive loads.
	public static GameManager GM() {
		GameManager gm = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		if (gm != null) return gm;
		GameObject go = new GameObject("GM");
		go.SetActive(false);
		gm = go.AddComponent<GameManager>();
		gm.mixer = new AudioMixer();
		go.SetActive(true);
		return gm;
	}

	public static MusicHandler Music() {
		if (MusicHandler.Instance != null) return MusicHandler.Instance;
		GameObject go = new GameObject("Music");
		AudioSource a = Audio(go, Clip("music", 120f));
		a.loop = true;
		go.AddComponent<PlayAudio>();
		return go.AddComponent<MusicHandler>();
	}
}
