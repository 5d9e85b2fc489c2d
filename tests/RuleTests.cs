using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the game's static state, so none runs beside another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules that need no level: the objectives, the time limit and what the game over screen lists
public class RuleTests {
	
	ObjectivesManager objectives = new GameObject("objectives").AddComponent<ObjectivesManager>();
	
	public RuleTests () {
		objectives.myObjective = new ObjectivesClass { requiredBackFlips = 1, requiredFrontFlips = 1, requiredWheelieDistance = 5, requiredTime = 60 };
	}
	
	static void reach (int backFlips, int frontFlips, float wheelieDistance, float time) {
		defines.currentNrOfBackFlips = backFlips;
		defines.currentNrOfFrontFlips = frontFlips;
		defines.currentWheelieDistance = wheelieDistance;
		defines.currentTime = time;
	}
	
	[Theory]
	[InlineData(1, 1, 5, 60, true)]
	[InlineData(0, 1, 5, 60, false)]
	[InlineData(1, 0, 5, 60, false)]
	[InlineData(1, 1, 4.9f, 60, false)]
	[InlineData(1, 1, 5, 60.1f, false)]
	public void objectivesPassAtEachLimitAndFailPastIt (int backFlips, int frontFlips, float wheelieDistance, float time, bool met) {
		reach(backFlips, frontFlips, wheelieDistance, time);
		Assert.Equal(met, objectives.checkObjectives());
		Assert.Equal(time <= 60, objectives.checkTimer());
	}
	
	[Fact]
	public void incompleteObjectivesListOnlyTheGoalsShortRounded () {
		reach(1, 0, 2.6f, 61.4f);
		objectives.getIncompleteObjectives();
		objectives.showGameOverStats(1);
		Assert.Equal("Front Flips: 0/1\nWheelie Distance: 3/5\nTime: 61/60\n", GUI.drawn.Last());
	}
}
