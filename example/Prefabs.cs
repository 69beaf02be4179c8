/*
 * Builds the level templates that LevelController copies and stores each one in a LevelController
 * field; Angel is the only one kept on this class instead. Every template is an empty object made
 * under the holder and then layered with helpers: a solid box, a trigger box, a child at a named
 * path, and then the game scripts and their tuning. Make has to run before any helper, because
 * every helper parents its object under holder.
 */
using UnityEngine;
using UnityEngine.AI;

// The level objects that LevelController instantiates: templates kept under a prefab holder
// outside the scene (so they never wake), each with the components, children and bone paths that its
// scripts and the loader's rotation names expect.
public static class Prefabs {
	/// <summary>
	/// Set by Make and read by Root, so each helper parents its object under the holder of the
	/// latest Make.
	/// </summary>
	static Transform holder;
	/// <summary>
	/// Static rather than a LevelController field, and replaced with a new template on each Make.
	/// </summary>
	public static Transform Angel;

	public static void Make(LevelController lc) {
		// A second Make swaps in a new holder; templates from the earlier call stay under the old
		// one.
		holder = Host.Prefab("Prefabs").transform;

		lc.wall = Solid("Wall", new Vector3(10f, 2f, 1f));
		lc.cube = Solid("Cube", Vector3.one);
		lc.rock = Solid("Rock", new Vector3(2f, 1.5f, 2f));
		lc.log = Solid("Log", new Vector3(1f, 1f, 4f));
		lc.board = Solid("Board", new Vector3(2f, 0.2f, 4f));
		lc.sand = Root("Sand");
		lc.stoneplane = Root("StonePlane");
		lc.water = Root("Water");
		// The water's mesh is Build.Grid(5), with a PerlinNoiseAnimation at a 0.5 interval on the
		// same object.
		Build.Add<MeshFilter>(lc.water.gameObject).sharedMesh = Build.Grid(5);
		Build.Add<PerlinNoiseAnimation>(lc.water.gameObject).interval = 0.5f;
		lc.holeStart = Root("HoleStart");
		Angel = Root("Angel");
		lc.flower1 = Root("Flower1");
		lc.flower2 = Root("Flower2");

		// Rotated adds a blocking box only for a nonzero size, so the stump blocks with a 1×1×1
		// box while grass and bush get no collider.
		lc.stump = Rotated("Stump", "stump_main/stump 1", new Vector3(1f, 1f, 1f));
		lc.grass = Rotated("Grass", "bush/grass_bush 1", Vector3.zero);
		lc.bush = Rotated("Bush", "bush_main/bush 1", Vector3.zero);
		// Must repeat the exact path given to Rotated above; otherwise Find returns null and the
		// next line fails.
		GameObject bush = lc.bush.Find("bush_main/bush 1").gameObject;
		Build.Add<MeshFilter>(bush).sharedMesh = Build.Grid(3);
		// The mesh and the jelly motion go on the bush child, not on the root that the level
		// poses.
		JellyAnimation jelly = Build.Add<JellyAnimation>(bush);
		jelly.interval = 1f;
		jelly.changeRange = 0.1f;
		lc.stone5 = Rotated("Stone5", "stone5_main", new Vector3(1f, 1f, 1f));
		lc.stone6 = Rotated("Stone6", "stone6_main", new Vector3(1.5f, 1f, 1.5f));
		lc.stone7 = Rotated("Stone7", "main/stone7 1", new Vector3(2f, 1f, 2f));
		// Trees pass only a child path; Tree adds the trigger, the fade script and the trunk.
		lc.fir = Tree("Fir", "fir_tree");
		lc.fir2 = Tree("Fir2", "fir_tree2");
		lc.tree1 = Tree("Tree1", "small_tree/Group001");
		lc.tree2 = Tree("Tree2", "big_tree");

		// Points go up with the type index: 10, 15, 20 and 25 for types 0 to 3.
		lc.amanita = Food("Amanita", 10, 0);
		lc.boletus = Food("Boletus", 15, 1);
		lc.apple = Food("Apple", 20, 2);
		lc.pear = Food("Pear", 25, 3);

		// Zero size means the bur has no blocking box; its only collider is the 1×1×1 trigger
		// added next.
		Transform t = Rotated("Bur", "bur_main/bur 1", Vector3.zero);
		Trigger(t, new Vector3(1f, 1f, 1f));
		Build.Add<Animator>(t.gameObject);
		HitPlayer hit = Build.Add<HitPlayer>(t.gameObject);
		hit.damage = 10f;
		hit.hitPoints = 1;
		hit.scaleUp = 1.3f;
		lc.bur = t;

		// Trigger returns the same transform it gets, so it can wrap Root and still be assigned.
		t = Trigger(Root("Swamp"), new Vector3(4f, 0.6f, 4f));
		Build.Audio(t.gameObject);
		Build.Add<SwampCollision>(t.gameObject).drop = Build.Clip("drop");
		lc.swamp = t;

		t = Trigger(Root("River"), new Vector3(3f, 0.6f, 12f));
		Build.Audio(t.gameObject);
		Build.Add<RiverCollision>(t.gameObject).drop = Build.Clip("drop");
		lc.river = t;

		lc.shore1 = Shore("Shore1", true);
		lc.shore2 = Shore("Shore2", false);

		t = Trigger(Root("SpringBoard"), new Vector3(1.5f, 0.5f, 1.5f));
		SpringBoardJump sb = Build.Add<SpringBoardJump>(t.gameObject);
		// The assignment inside the argument stores the jump clip on the script and gives the same
		// clip to the audio source.
		Build.Audio(t.gameObject, sb.jumpSound = Build.Clip("jump"));
		sb.jumpSpeed = 300f;
		sb.minPlayerVelocity = 1f;
		lc.springBoard = t;

		t = Trigger(Root("Hint"), new Vector3(2f, 1f, 2f));
		Build.Add<Hint>(t.gameObject);
		lc.hint = t;

		t = Trigger(Root("Butterfly"), new Vector3(0.3f, 0.3f, 0.3f));
		// With gravity off, the butterfly's Rigidbody stays at its height unless moved.
		Build.Add<Rigidbody>(t.gameObject).useGravity = false;
		Build.Add<Animator>(t.gameObject);
		Butterfly b = Build.Add<Butterfly>(t.gameObject);
		b.maxIdleSeconds = 3f;
		b.velocityMultiplier = 1f;
		lc.butterfly = t;

		lc.magicPlaceDefence = Magic("MagicDefence", MagicPlace.MagicType.defence);
		lc.magicPlaceWater = Magic("MagicWater", MagicPlace.MagicType.water);
		lc.magicPlaceMap = Magic("MagicMap", MagicPlace.MagicType.map);

		lc.bear = Bear();
		lc.wolf = Wolf();
	}

	static Transform Root(string name) {
		// Each template starts here as an empty object under the current holder.
		return Build.Obj(name, holder).transform;
	}

	static Transform Solid(string name, Vector3 size) {
		Transform t = Root(name);
		Build.Box(t.gameObject, size);
		return t;
	}

	static Transform Trigger(Transform t, Vector3 size) {
		// The trailing true makes the box a trigger; Solid calls Box without it, which gives a
		// blocking box.
		Build.Box(t.gameObject, size, true);
		return t;
	}

	// An object whose pose in the level file turns the child at that path.
	static Transform Rotated(string name, string path, Vector3 solid) {
		Transform t = Root(name);
		Build.Path(t, path);
		// Exact comparison: only a size of all zeros skips the collider.
		if (solid != Vector3.zero) Build.Box(t.gameObject, solid);
		return t;
	}

	// A trunk that blocks and a crown that fades out while the player is under it.
	static Transform Tree(string name, string path) {
		Transform t = Rotated(name, path, Vector3.zero);
		// The root gets a 3×4×3 trigger and no blocking box, so only the 0.6-wide trunk child
		// added below stops the player.
		Trigger(t, new Vector3(3f, 4f, 3f));
		Build.Add<Animator>(t.gameObject);
		Build.Add<TreeTransparency>(t.gameObject);
		Build.Box(Build.Obj("Trunk", t).gameObject, new Vector3(0.6f, 4f, 0.6f));
		return t;
	}

	static Transform Food(string name, int points, int type) {
		Transform t = Trigger(Root(name), new Vector3(0.8f, 1f, 0.8f));
		Build.Add<MeshRenderer>(t.gameObject);
		FoodPickup f = Build.Add<FoodPickup>(t.gameObject);
		f.scorePoints = points;
		f.foodType = type;
		return t;
	}

	static Transform Shore(string name, bool left) {
		Transform t = Trigger(Root(name), new Vector3(1f, 1f, 12f));
		// Shore1 gets true and Shore2 false.
		Build.Add<ShoreCollider>(t.gameObject).leftOrRight = left;
		return t;
	}

	static Transform Magic(string name, MagicPlace.MagicType type) {
		Transform t = Root(name);
		// The capsule is a trigger with radius 1 and height 2; the looping hum starts disabled.
		t.gameObject.tag = Tags.magic;
		CapsuleCollider c = Build.Add<CapsuleCollider>(t.gameObject);
		c.isTrigger = true;
		c.radius = 1f;
		c.height = 2f;
		AudioSource hum = Build.Audio(t.gameObject, Build.Clip("magic", 2f));
		hum.loop = true;
		hum.enabled = false;
		MagicPlace m = Build.Add<MagicPlace>(t.gameObject);
		m.magicType = type;
		m.magicEffect = Build.Obj("Effect", t).gameObject;
		// The Effect child, not the spot itself, carries the Rotator with rotationY 90.
		Build.Add<Rotator>(m.magicEffect).rotationY = 90f;
		return t;
	}

	// Animator, agent and patrol on the root; the walking state is the controller's entry state.
	// The bones don't swing here, so a bear's fists wait inside its reach for the player to come.
	static Transform Enemy(string name, float speed, float reach) {
		Transform t = Root(name);
		// The trigger box is reach wide on both horizontal axes and 2 high: 8×2×8 for the bear and
		// 4×2×4 for the wolf.
		Build.Box(t.gameObject, new Vector3(reach, 2f, reach), true);
		Build.Add<Animator>(t.gameObject).Play("Walking");
		Build.Add<NavMeshAgent>(t.gameObject).speed = speed;
		Build.Audio(t.gameObject);
		Build.Add<EnemyAI>(t.gameObject);
		return t;
	}

	static Transform Bear() {
		Transform t = Enemy("Bear", 2f, 8f);
		BearAttack a = Build.Add<BearAttack>(t.gameObject);
		a.strikeClip = Build.Anim("Strike", 1.2f);
		a.idle2Clip = Build.Anim("Idle2", 0.8f);
		a.arrgh1 = Build.Clip("arrgh1"); a.arrgh2 = Build.Clip("arrgh2"); a.arrgh3 = Build.Clip("arrgh3");
		a.confused1 = Build.Clip("confused1"); a.confused2 = Build.Clip("confused2");
		// {0} is filled with L or R below, giving the path to each hand's bone.
		const string arm = "CTRL_bear_root/Bn_bear_root/Bn_bear_spine/Bn_bear_chest/Bn_bear_{0}_clavicle/Bn_bear_{0}_shoulder/Bn_bear_{0}_ellbow/Bn_bear_{0}_wrist/Bn_bear_{0}_fin2";
		foreach (string side in new string[] { "L", "R" }) {
			Transform fist = Build.Path(t, string.Format(arm, side));
			// The left fist sits at x −0.6 and the right at +0.6; both are 0.5 up and 1.2 ahead of
			// the wrist chain.
			fist.localPosition = new Vector3(side == "L" ? -0.6f : 0.6f, 0.5f, 1.2f);
			Build.Box(fist.gameObject, new Vector3(1.2f, 1f, 1.2f), true);
			Build.Audio(fist.gameObject);
			BearStrike s = Build.Add<BearStrike>(fist.gameObject);
			s.leftOrRightHand = side == "L";
			s.sound1 = Build.Clip("hit1");
			s.sound2 = Build.Clip("hit2");
		}
		return t;
	}

	static Transform Wolf() {
		Transform t = Enemy("Wolf", 3f, 4f);
		WolfAttack a = Build.Add<WolfAttack>(t.gameObject);
		a.biteClip = Build.Anim("Bite", 0.7f);
		a.attack1 = Build.Clip("growl1");
		a.attack2 = Build.Clip("growl2");
		// The bite trigger sits at the jaw's end, moved 0.5 up and 1.2 ahead, and is a 0.8 cube.
		Transform jaw = Build.Path(t, "CTRL_wolf_root/Bn_wolf_root/Bn_wolf_spine/Bn_wolf_neck/Bn_wolf_head/Bn_wolf_jaw/Bn_wolf_jaw_end");
		jaw.localPosition = new Vector3(0f, 0.5f, 1.2f);
		Build.Box(jaw.gameObject, new Vector3(0.8f, 0.8f, 0.8f), true);
		Build.Add<WolfBite>(jaw.gameObject);
		return t;
	}
}
