using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the entities and their views that no host run reaches (the scene has no walking
/// character, no empty template slot, no animated clip, no tourist with two requests): each test makes
/// its objects in a fresh world and calls the game's code as the engine and the game would.
/// </summary>
public class EntityRulesTests
{
	static EntityStateType State (string name, int timer, string view, AnimationType animation)
	{
		PercentView look = new PercentView { name = view, SymbolName = string.Empty };
		SituationView situation = new SituationView { name = "default", animation = animation, views = new PercentView[] { look } };
		return new EntityStateType { name = name, timer = timer, nextState = string.Empty, requiredItems = new ItemPrice[0], situations = new SituationView[] { situation } };
	}

	// An entity of type T with its picture: a static clip under it, as the scene makes them.
	static T Entity<T> (string name, out StaticMovieClipBehaviour clip) where T : EntityBase
	{
		GameObject go = new GameObject (name);
		GameObject picture = new GameObject ("texturedObject");
		picture.transform.parent = go.transform;
		clip = picture.AddComponent<StaticMovieClipBehaviour> ();
		clip.swf = "rules";
		clip.symbolName = name;
		picture.AddComponent<StatePlayerStatic> ();
		return go.AddComponent<T> ();
	}

	[Fact]
	public void ACharacterStopsAtATargetPointOfAnotherHeight ()
	{
		EngineLoop.Reset ();
		GameObject go = new GameObject ("character");
		go.AddComponent<Animation> ();
		go.AddComponent<CharacterController> ();
		CharacterControl character = go.AddComponent<CharacterControl> ();
		character.SetTargetPoint (new Vector3 (1f, 0.5f, 0f));
		for (int i = 0; i < 90; i++)
			EngineLoop.Frame (1f / 30f);
		Assert.False (character.move);
		Assert.InRange (go.transform.position.x, 0.85f, 1f);
	}

	[Fact]
	public void APrefabIsFoundPastAnEmptySlot ()
	{
		EngineLoop.Reset ();
		Entities entities = new GameObject ("Entities").AddComponent<Entities> ();
		StaticMovieClipBehaviour clip;
		EntityTree tree = Entity<EntityTree> ("rules_tree", out clip);
		GameScene.Set (entities, "prefabs", new EntityBase[] { tree, null });
		Assert.Same (tree, Entities.GetEntityPrefab ("rules_tree"));
	}

	[Fact]
	public void AViewOfAnotherSymbolTakesItsFramesFromThatSymbol ()
	{
		EngineLoop.Reset ();
		GameObject go = new GameObject ("clip");
		SpriteSheetMovieClipBehaviour sheet = go.AddComponent<SpriteSheetMovieClipBehaviour> ();
		sheet.swf = "rules";
		sheet.symbolName = "first";
		StatePlayerMC player = go.AddComponent<StatePlayerMC> ();
		Assert.True (player.playAnimation (new PercentView { name = "walk", SymbolName = "first" }));
		// "run" is the first label asked of the second symbol: its frames start at the symbol's first.
		Assert.True (player.playAnimation (new PercentView { name = "run", SymbolName = "second" }));
		Assert.Equal (0, sheet.spriteSheet.anims[0].frameIDs[0]);
	}

	[Fact]
	public void ATouristWithMoreRequestsThanItemsAsksForTheItemsThereAre ()
	{
		EngineLoop.Reset ();
		StaticMovieClipBehaviour clip;
		EntityTourist tourist = Entity<EntityTourist> ("tourist_1", out clip);
		tourist.states = new EntityStateType[] { State ("wait", 0, "wait", AnimationType.STATIC), State ("wait2", 0, "wait", AnimationType.STATIC) };
		tourist.states[0].plaintState = tourist.states[1].plaintState = PlaintState.EMPTY;
		GameScene.Set (tourist, "canAsk", new List<string> { "wheat" });
		Assert.True (tourist.execQuest (true));
		Assert.Equal ("wheat", tourist.states[0].requiredItems[0].typeName);
	}

	[Fact]
	public void AnAnimationEndingAfterAStopIsLetPass ()
	{
		EngineLoop.Reset ();
		StaticMovieClipBehaviour clip;
		EntityTourist tourist = Entity<EntityTourist> ("tourist_1", out clip);
		EntityFruit fruit = Entity<EntityFruit> ("apple", out clip);
		EngineLoop.Frame (1f / 30f);
		tourist.stop ();
		fruit.stop ();
		tourist.player.Completed ();
		fruit.player.Completed ();
	}

	[Fact]
	public void AFruitChangingStateShowsTheNewStatesLook ()
	{
		EngineLoop.Reset ();
		StaticMovieClipBehaviour clip;
		EntityFruit fruit = Entity<EntityFruit> ("apple", out clip);
		fruit.states = new EntityStateType[] { State ("bud", 0, "bud", AnimationType.STATIC), State ("fruit", 60, "apple_1", AnimationType.PERCENT) };
		fruit.currentState = fruit.states[0];
		fruit.currentSituation = fruit.states[0].situations[0];
		fruit.ChangeState ("fruit");
		Assert.Equal ("apple_1", clip.movieClip.currentLabel);
	}
}
