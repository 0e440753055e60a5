// The host's part: builds scene 0 (the menu) and scene 1 (the game) in code, as the editor would.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public static void Register() {
		Engine.scenes[0] = MenuScene;
		Engine.scenes[1] = GameScene;
	}

	/// <summary>
	/// SetParent with worldPositionStays false leaves localPosition to be set after it, so the
	/// position given is relative to the parent: the camera at (0, 2, -10) under the player at
	/// (-10, 0, 0) stands at (-10, 2, -10).
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	// Kept out of the scene, to be copied.
	static GameObject Prefab(string name, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.prefab = true;
		return go;
	}

	static void FadeImage() {
		// The Image begins at alpha 1, fully covering, with a fade time of one second.
		Fade fade = Make("Fade", null, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(Fade)).GetComponent<Fade>();
		fade._fadeImage = fade.GetComponent<Image>();
		fade._fadeImage.canvasRenderer.SetAlpha(1);
		fade._fadeTime = 1;
	}

	static void MenuScene() {
		Console.WriteLine("scene 0");
		// The camera at z -10 casts rays along +z, so click X Y aims at world point (X, Y).
		Make("Camera", null, new Vector3(0, 0, -10), typeof(Camera));
		FadeImage();
		// With the default localScale of one the box spans -0.5 to 0.5 on each axis, so a ray from
		// click 0 0 enters it and one from click 1 0 misses.
		Make("Play", null, Vector3.zero, typeof(Collider), typeof(MeshRenderer)).tag = "Play";
		Make("Menu", null, Vector3.zero, typeof(Menu));
	}

	static GameObject Wall(string name) {
		// A solid collider, so an overlap with the player sends OnCollisionEnter; speed 5 and a
		// leftward direction are set on its Projectile.
		GameObject go = Prefab(name, typeof(Projectile), typeof(Wall), typeof(Collider), typeof(MeshRenderer));
		go.GetComponent<Projectile>()._moveSpeed = 5;
		go.GetComponent<Projectile>()._direction = Vector3.left;
		return go;
	}

	static GameObject Flier(string name, Type type) {
		// The trigger flag makes an overlap with the player send OnTriggerEnter instead of
		// OnCollisionEnter.
		GameObject go = Prefab(name, typeof(SimpleProjectile), type, typeof(Collider), typeof(MeshRenderer));
		go.GetComponent<SimpleProjectile>()._direction = Vector3.left;
		go.GetComponent<Collider>().isTrigger = true;
		return go;
	}

	static void GameScene() {
		Console.WriteLine("scene 1");
		FadeImage();
		GameObject player = Make("Player", null, new Vector3(-10, 0, 0), typeof(Rigidbody), typeof(Collider));
		Rigidbody body = player.GetComponent<Rigidbody>();
		// Kinematic, so Physics.Step leaves it in place and AddForce changes nothing; yet as the
		// only Rigidbody in this scene, its collider is the one whose overlaps are checked.
		body.isKinematic = true;
		body.useGravity = false;
		Make("Camera", player.transform, new Vector3(0, 2, -10), typeof(Camera), typeof(MoveTowards)).GetComponent<MoveTowards>()._moveSpeed = 1;
		CharacterMove move = Make("Controller", player.transform, Vector3.zero, typeof(CharacterMove)).GetComponent<CharacterMove>();
		move._jumpForce = 25;
		move._model = Make("Model", move.transform, Vector3.zero).transform;
		for(int i = 0; i < 3; i++)
			Make("Mesh", Make("Frame" + i, move._model, Vector3.zero).transform, Vector3.zero, typeof(MeshRenderer));
		AnimatedMeshes meshes = move._model.gameObject.AddComponent<AnimatedMeshes>();
		// The animated transform is the model itself, the parent of Frame0 to Frame2.
		meshes._animatedMesh = move._model;
		meshes._animationTime = 0.2f;

		GameObject panel = Make("ScorePanel", null, new Vector3(0, 8, 0), typeof(RectTransform));
		Make("ScoreText", panel.transform, Vector3.zero, typeof(Text));
		GameManager manager = Make("GameManager", null, Vector3.zero, typeof(GameManager)).GetComponent<GameManager>();
		// The cast holds because the panel was made with RectTransform, which the GameObject
		// constructor takes as its transform.
		manager._scorePanel = (RectTransform)panel.transform;
		manager._starsToLife = 3;
		manager._maxLife = 5;
		manager._playerRB = body;
		manager._explosionForce = 100;

		GameObject level = Make("Level", null, Vector3.zero, typeof(AudioSource), typeof(GenerateLevel));
		GenerateLevel generate = level.GetComponent<GenerateLevel>();
		generate.AS = level.GetComponent<AudioSource>();
		generate._levelCubeParent = Make("LevelCubes", level.transform, Vector3.zero).transform;
		generate._recordLoop = true;
		generate._clampAbs = true;
		generate._recordTime = 3;
		generate._clipSamples = 8000;
		generate._dataSamples = new float[2];
		generate._treshold = 3;
		generate._notReverseParams = new Vector3(4, 20, 6);
		generate._reverseParams = new Vector3(2, 20, 8);
		generate._levelOffset = 6;
		// The Cylinder child stays out of the scene with the cap, since a child is in the scene
		// only if its root is.
		GameObject cap = Wall("Cap");
		Make("Cylinder", cap.transform, Vector3.zero, typeof(MeshRenderer));
		// Level cubes are prefabs too, and each Character points at the Wall and Cap prefabs, not
		// at copies of them.
		generate._levelCubePrefab = Prefab("LevelCube", typeof(Character), typeof(MeshRenderer));
		Character character = generate._levelCubePrefab.GetComponent<Character>();
		character._projectile = Wall("Wall");
		character._caps = cap;
		character.frameStep = 6;
		// The same Projectile component as the Wall prefab's, so a change made through one field
		// is seen through the other.
		generate._staticProjectilePrefab = character._projectile.GetComponent<Projectile>();

		SimpleGenerator generator = Make("Generator", null, new Vector3(2, 0, 0), typeof(SimpleGenerator)).GetComponent<SimpleGenerator>();
		// Both kinds are trigger prefabs set moving left; the generator holds them in this order.
		generator._generates = new[] { Flier("Star", typeof(Star)), Flier("Obstacle", typeof(Obstacle)) };
		generator._spawnMin = 0.5f;
		generator._spawnMax = 1.5f;
		generator._yOffsetValue = 3;
		generator._zOffsetValue = 0.5f;
		generator._generatedMinSpeed = 3;
		generator._generatedMaxSpeed = 6;
		generator._lifeTime = 5;

		GenerateFrequence spectrum = Make("Spectrum", null, Vector3.zero, typeof(GenerateFrequence)).GetComponent<GenerateFrequence>();
		// Shares the Level's AudioSource, so the bands read whatever that source plays.
		spectrum.AS = generate.AS;
		spectrum._cubeSpectrumPrefab = Prefab("Band", typeof(MeshRenderer));
		spectrum._cubeSpectrumParent = Make("Bands", null, new Vector3(-20, -8, 0)).transform;
		spectrum._amplitude = 1;
		spectrum._clampMaxValue = 10;
		// GetSpectrumData fills these 512 bins from the last 1024 samples played, bin k standing
		// for k times the clip rate over 1024.
		spectrum._dataSpectrum = new float[512];

		GameObject workshop = Make("Workshop", null, Vector3.zero, typeof(AudioSource), typeof(MicroManager));
		MicroManager micro = workshop.GetComponent<MicroManager>();
		// The workshop has its own AudioSource, apart from the Level's.
		micro.AS = workshop.GetComponent<AudioSource>();
		micro._recordTime = 1;
		micro._numbreOfSamples = 8000;
		micro._scaleRatio = 10;
		micro._samplesPerFrame = 20;
		micro._levelCubeParent = Make("WorkshopCubes", workshop.transform, Vector3.zero).transform;
		micro._levelCube = Prefab("WorkshopCube", typeof(MeshRenderer));
		micro._levelCubePowerLoad = 5;
	}
}
