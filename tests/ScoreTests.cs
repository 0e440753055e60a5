using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Job 5's rules, on a few objects built by hand on the Unity stand-in.
public class ScoreTests {
	GameManager _gameManager;

	public ScoreTests() {
		Engine.scenes[0] = () => {
			GameObject panel = new GameObject("ScorePanel", typeof(RectTransform), typeof(Text));
			_gameManager = new GameObject("GameManager").AddComponent<GameManager>();
			_gameManager._scorePanel = (RectTransform)panel.transform;
			_gameManager._starsToLife = 2;
			_gameManager._maxLife = 4;
			new GameObject("Player", typeof(Rigidbody), typeof(Collider)).GetComponent<Rigidbody>().isKinematic = true;
		};
		Engine.LoadScene(0);
		Engine.Frame();
	}

	static void Touch(Type type, bool trigger) {
		new GameObject(type.Name, type, typeof(Collider)).GetComponent<Collider>().isTrigger = trigger;
		Engine.Frame();
		Engine.Frame();
	}

	[Fact]
	public void EveryFewStarsGiveALifeUpToTheMaximum() {
		Touch(typeof(Star), true);
		Touch(typeof(Star), true);
		Assert.Equal((2, 4), (_gameManager._stars, _gameManager._lifePoints));
		Assert.Null(Object.FindObjectOfType<Star>());
		Touch(typeof(Star), true);
		Touch(typeof(Star), true);
		Assert.Equal((4, 4), (_gameManager._stars, _gameManager._lifePoints));
		Assert.Equal("LIFE POINTS: 4 | STARS: 4", Object.FindObjectOfType<Text>().text);
	}

	[Fact]
	public void AnObstacleCostsALifeAndIsGone() {
		Touch(typeof(Obstacle), true);
		Assert.Equal(2, _gameManager._lifePoints);
		Assert.Null(Object.FindObjectOfType<Obstacle>());
	}

	[Fact]
	public void AWallCostsNoMoreThanOneLifeInHalfASecond() {
		Touch(typeof(Wall), false);
		Touch(typeof(Wall), false);
		Assert.Equal(2, _gameManager._lifePoints);
		for(int i = 0; i < 25; i++)
			Engine.Frame();
		Touch(typeof(Wall), false);
		Assert.Equal(1, _gameManager._lifePoints);
	}
}
