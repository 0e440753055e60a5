/*
 * Each test loads a scene through Play.Load, advances it with typed commands ("wait", "click",
 * "hold", "call") and then reads component fields to check what the game did. Find, Alpha and
 * Touch are the shared probes: a lookup of the first live object of a type, the fade alpha of the
 * first Image, and a spawn on top of the player followed by one wait step. The engine's state is
 * static, so every test starts with Play.Load rather than trusting what the previous test left
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test a job the game offers, then the rules they rest on.
public class JobTests {
	/// <summary>
	/// Returns null when no object of the type exists, which lets the tests check that a scene has
	/// not loaded yet.
	/// </summary>
	static T Find<T>() {
		return Object.FindObjectOfType<T>();
	}

	static float Alpha() {
		// CanvasRenderer.GetColor returns white with the current alpha, so only the .a component
		// carries information.
		return Find<Image>().canvasRenderer.GetColor().a;
	}

	static GameObject Touch(GameObject prefab) {
		// Spawning at the player's rigidbody position makes the object overlap the player, and the
		// wait step that follows lets that contact take effect before the caller checks anything.
		GameObject touched = Object.Instantiate(prefab, Find<GameManager>()._playerRB.transform.position, Quaternion.identity);
		Play.Do("wait 1");
		return touched;
	}

	[Fact]
	public void TheMenuFadesFromBlackAndPlayLoadsTheGame() {
		Play.Load(0);
		Play.Do("wait 24");
		Assert.Equal(0.5f, Alpha(), 3);
		Play.Do("wait 30", "click 9 9", "wait 5");
		// After the click the alpha reads exactly 0, meaning the fade from black has reached its
		// end.
		Assert.Equal(0, Alpha());
		Play.Do("click 0 0", "wait 45");
		// The fade back toward 1 is still running at this point, and the game scene is not loaded
		// until it finishes.
		Assert.InRange(Alpha(), 0.9f, 0.99f);
		Assert.Null(Find<GameManager>());
		Play.Do("wait 5");
		Assert.NotNull(Find<GameManager>());
		Play.Load(0);
		Play.Do("hold Escape 1");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RecordingStartsAndThePlayerFallsAfterOneAndAHalfSeconds() {
		Play.Load(1);
		Play.Do("wait 1");
		AudioSource source = Find<GenerateLevel>().AS;
		AudioClip clip = source.clip;
		Assert.True(source.isPlaying);
		Play.Do("call GenerateLevel.StartMicroRecord", "wait 73");
		// StartMicroRecord is expected to keep the same clip object on the source rather than
		// replace it.
		Assert.Same(clip, source.clip);
		Rigidbody body = Find<Rigidbody>();
		Assert.True(body.isKinematic);
		Play.Do("wait 10");
		Assert.False(body.isKinematic);
		Assert.True(body.velocity.y < 0 && body.transform.position.y < 0);
		Play.Load(1);
		// Clearing the variable leaves no microphone input, yet the player still falls on the same
		// schedule.
		Environment.SetEnvironmentVariable("MICROPHONE", null);
		Play.Do("wait 80");
		Assert.False(Find<Rigidbody>().isKinematic);
	}

	[Fact]
	public void SpaceLiftsThePlayerAndTheModelFacesItsVelocity() {
		Play.Load(1);
		Play.Do("wait 80", "hold Space 25");
		Rigidbody body = Find<Rigidbody>();
		Assert.True(body.velocity.y > 5);
		Quaternion turn = Find<CharacterMove>()._model.rotation;
		// The model faces the velocity plus 30 units along x, not the velocity alone.
		Assert.Equal(Quaternion.LookRotation(body.velocity + Vector3.right * 30, Vector3.up), turn);
		Assert.NotEqual(Quaternion.LookRotation(Vector3.right, Vector3.up), turn);
	}

	[Fact]
	public void TheWallsFollowTheVoiceAndTheirProjectilesLiveAsLongAsTheClip() {
		Play.Load(1);
		GenerateLevel level = Find<GenerateLevel>();
		// low keeps the highest position reached by the lower wall and high keeps the lowest
		// position reached by the upper one, so each range check covers every step of the loop.
		float low = 0, high = 6;
		for(int i = 0; i < 50; i++) {
			Play.Do("wait 1");
			low = Math.Max(low, level._cubeSamples[0].transform.localPosition.y);
			high = Math.Min(high, level._cubeSamples[1].transform.localPosition.y);
		}
		Assert.InRange(low, 0.5f, 1.2f);
		Assert.InRange(high, 4.8f, 5.5f);
		Assert.Contains(Engine.All<Projectile>(), p => p.transform.position.x < -6);
		Character character = level._characters[0];
		Assert.InRange(character.i, 10, 12);
		Projectile own = Object.Instantiate(character._projectile, Vector3.zero, Quaternion.identity).GetComponent<Projectile>();
		own._useMyLifeTime = true;
		own._myLifeTime = 0.1f;
		Play.Do("wait 40");
		// The check uses == instead of Assert.Null because a destroyed UnityEngine.Object compares
		// equal to null through its operator, while the reference itself stays set.
		Assert.True(own == null);
		Assert.Contains(Engine.All<Projectile>(), p => p.transform.position.x < -3 && p.transform.position.x > -4.5f);
		Play.Do("wait 70");
		int spawned = character.i;
		Play.Do("wait 150");
		Assert.Equal(spawned, character.i);
		Assert.Empty(Engine.All<Projectile>());
		Play.Do("call GenerateLevel.CleanLevel", "wait 1");
		Assert.Equal(0, level._levelCubeParent.childCount);
	}

	[Fact]
	public void StarsGiveLivesAndObstaclesAndWallsTakeThem() {
		Play.Load(1);
		Play.Do("wait 1");
		GameManager manager = Find<GameManager>();
		GameObject[] fliers = Find<SimpleGenerator>()._generates;
		for(int i = 0; i < 3; i++)
			Assert.True(Touch(fliers[0]) == null);
		Assert.Equal((3, 4), (manager._stars, manager._lifePoints));
		Assert.True(Touch(fliers[1]) == null);
		Assert.Equal(3, manager._lifePoints);
		// The two back-to-back hits cost only one life, while the hit after 25 more waits costs
		// another.
		Touch(Find<Character>()._projectile);
		Touch(Find<Character>()._projectile);
		Assert.Equal(2, manager._lifePoints);
		Play.Do("wait 25");
		Touch(Find<Character>()._projectile);
		Play.Do("wait 1");
		Assert.Equal("LIFE POINTS: 1 | STARS: 3", Find<Text>().text);
	}

	[Fact]
	public void GameOverThrowsThePlayerOffAndGoesBackToTheMenu() {
		Play.Load(1);
		Play.Do("wait 80", "hold Escape 1", "wait 1");
		Rigidbody body = Find<Rigidbody>();
		Camera camera = Camera.main;
		Assert.Equal(RigidbodyConstraints.FreezePositionZ, body.constraints);
		Assert.True(body.velocity.x < 0);
		Assert.Null(camera.transform.parent);
		Play.Do("wait 55");
		Assert.True(body == null);
		Assert.True(camera != null);
		Assert.Null(Find<Menu>());
		Play.Do("wait 100");
		Assert.NotNull(Find<Menu>());
	}

	[Fact]
	public void StarsAndObstaclesComeAtRandomAndGoAfterTheirLifetime() {
		Play.Load(1);
		List<float> spawns = new List<float>();
		// count holds the previous step's total, so a rise means a spawn happened during that
		// step, and the 200-step cap ends the loop if spawns stop.
		for(int i = 0, count = 0; spawns.Count < 2 && i < 200; i++) {
			Play.Do("wait 1");
			if(Engine.All<SimpleProjectile>().Count > count)
				spawns.Add(Time.time);
			count = Engine.All<SimpleProjectile>().Count;
		}
		Assert.InRange(spawns[1] - spawns[0], 0.5f, 1.52f);
		SimpleProjectile flier = Engine.All<SimpleProjectile>().Last();
		Vector3 start = flier.transform.position;
		Assert.InRange(start.y, -3, 3);
		Assert.InRange(start.z, 0, 0.5f);
		Play.Do("wait 10");
		// The division by 0.2 treats ten wait steps as 0.2 seconds, which turns the distance moved
		// into units per second.
		Assert.InRange((start.x - flier.transform.position.x) / 0.2f, 2.99f, 6.01f);
		// The flier is still present after these 235 steps but gone 10 steps later, which pins
		// down its lifetime.
		Play.Do("wait 235");
		Assert.True(flier != null);
		Play.Do("wait 10");
		Assert.True(flier == null);
	}

	[Fact]
	public void TheCameraFollowsThePlayerAndStaysWhenItIsGone() {
		Play.Load(1);
		Play.Do("wait 10");
		Transform camera = Camera.main.transform;
		Assert.Equal(1.8f, camera.position.y - Find<Rigidbody>().transform.position.y, 3);
		Play.Do("wait 70", "hold Escape 1", "wait 60");
		Vector3 at = camera.position;
		Play.Do("wait 10");
		Assert.Equal(at, camera.position);
	}

	[Fact]
	public void TheSpectrumShowsTheToneInItsOctaveBand() {
		Play.Load(1);
		// Raising the minimum to 0.5 makes quiet bands sit exactly at 0.5, which the check on band
		// 0 relies on.
		Find<GenerateFrequence>()._clampMinValue = 0.5f;
		Play.Do("wait 10");
		GameObject[] bands = Find<GenerateFrequence>()._cubeSpectrum;
		Assert.Equal(10, bands.Length);
		Assert.Equal((10f, Color.red), (bands[5].transform.localPosition.y, bands[5].GetComponent<Renderer>().material.color));
		Assert.Equal(Color.cyan, bands[8].GetComponent<Renderer>().material.color);
		Assert.InRange(bands[8].transform.localPosition.y, 0.5f, 1);
		Assert.Equal(0.5f, bands[0].transform.localPosition.y);
	}

	[Fact]
	public void OneFrameOfTheAnimatedMeshShowsAtATime() {
		Play.Load(1);
		Transform model = Find<AnimatedMeshes>()._animatedMesh;
		// Builds one digit per child for the first three children, 1 when active, so "100" means
		// only the first frame is shown.
		Func<string> shown = () => string.Concat(Enumerable.Range(0, 3).Select(i => model.GetChild(i).gameObject.activeInHierarchy ? 1 : 0));
		Play.Do("wait 1");
		Assert.Equal("100", shown());
		Play.Do("wait 10");
		Assert.Equal("010", shown());
		Play.Do("wait 20");
		Assert.Equal("100", shown());
	}

	[Fact]
	public void TheWorkshopRecordsSamplesAndBuildsACubeForEach() {
		Play.Load(1);
		Play.Do("wait 1", "call MicroManager.StartMicroRecord", "call MicroManager.StopMicroRecording", "call MicroManager.GetData");
		MicroManager micro = Find<MicroManager>();
		Assert.True(micro.AS.isPlaying);
		float[] samples = new float[8000];
		micro.AS.clip.GetData(samples, 0);
		// Twenty values taken every 400 samples from the first 8000 and scaled by 10 should match
		// the stored samples.
		Assert.Equal(Enumerable.Range(0, 20).Select(i => samples[i * 400] * 10), micro._mySamples);
		Play.Do("call MicroManager.LevelGenerator");
		Transform cubes = micro._levelCubeParent;
		Assert.Equal(5, cubes.childCount);
		Play.Do("wait 3");
		// Cube i should sit at x = i with a height equal to the absolute value of sample i, and
		// all 20 must exist by now.
		Assert.Equal(Enumerable.Range(0, 20).Select(i => (i, Math.Abs(micro._mySamples[i]))),
			Enumerable.Range(0, 20).Select(i => ((int)cubes.GetChild(i).position.x, cubes.GetChild(i).localScale.y)));
		Play.Do("call MicroManager.CleanLevel", "wait 1");
		Assert.Equal(0, cubes.childCount);
	}

	[Fact]
	public void LivesNeverPassTheMaximum() {
		Play.Load(1);
		Play.Do("wait 1");
		// Starting at 5, the three stars that follow must leave the count unchanged.
		Find<GameManager>()._lifePoints = 5;
		for(int i = 0; i < 3; i++)
			Touch(Find<SimpleGenerator>()._generates[0]);
		Assert.Equal(5, Find<GameManager>()._lifePoints);
	}

	[Fact]
	public void ReverseModePutsTheWallsOnTheOtherSideAndStopEndsTheLoop() {
		Play.Load(1);
		Play.Do("call GenerateLevel.ReverseMode", "wait 20");
		GenerateLevel level = Find<GenerateLevel>();
		for(int i = 0; i < 20; i++) {
			Play.Do("wait 1");
			Assert.InRange(level._cubeSamples[0].transform.localPosition.y, -0.6f, 0);
			Assert.InRange(level._cubeSamples[1].transform.localPosition.y, 8, 8.6f);
		}
		Play.Do("call GenerateLevel.StopMicroRecording", "wait 1");
		Assert.False(level.AS.isPlaying);
	}
}
