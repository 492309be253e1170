/*
 * Drives the creature through whole scenes by typing commands into a fresh Play and checking the
 * printed log, component fields and transforms. Every test builds a new Play first, which resets
 * the static state and advances into the play zone, so creature lookups must happen after that
 * construction. Waits rely on Play.Until, which steps in fixed ticks and fails the test when the
 * condition is not met in time. Distances to the player are flat distances to the world origin,
 * which is where the facing checks also aim.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class CreatureTests
{
    /// <summary>
    /// Resolved through Play.Get on every read, so it always finds the creature in the scene the
    /// latest Play created.
    /// </summary>
    private static CreatureBehaviour Creature => Play.Get<CreatureBehaviour>("Creature");

    [Fact]
    public void CallingTurnsTheCreatureThenBringsItShortOfThePlayer()
    {
        var play = new Play();
        var creature = Creature;
        // The first click while gazing at the creature plays the call sound and puts it in the
        // attention state.
        Assert.Contains("[sound] Creature: call", play.Run("look Creature", "click"));
        Assert.Same(creature.attentionState, creature.currentBehaviour);
        play.Run("wait 1");
        // A dot product above 0.95 between its forward and the direction to the origin means it
        // faces the player within about 18 degrees.
        Assert.True(Vector3.Dot(creature.transform.forward, -creature.transform.position.normalized) > 0.95f);
        // A second click plays the come sound, and three seconds is enough for the creature to
        // arrive and stop.
        Assert.Contains("[sound] Creature: come", play.Run("click", "wait 3"));
        Assert.False(creature.movementController.moving);
        // A flat distance of 1.5 to 2.2 means it halts short of the player rather than walking
        // onto the origin.
        Assert.InRange(Play.Flat(creature.transform.position, Vector3.zero), 1.5f, 2.2f);
        // Carriage returns are stripped so the exact match works with either line ending; a double
        // click only prints this line.
        Assert.Equal("Show double click\n", play.Run("doubleclick").Replace("\r", ""));
        Assert.Same(creature.attentionState, creature.currentBehaviour);
    }

    [Fact]
    public void ABusyCreatureOnlyAnswersACallWithTheCallSound()
    {
        var play = new Play();
        // The ball is picked up, thrown toward (0, 2, 6), and the creature gets 1.5 s to start
        // chasing before the gaze moves to it.
        play.Run("look Ball", "click", "look 0 2 6", "click", "wait 1.5", "look Creature");
        var log = play.Run("click");
        Assert.Contains("[sound] Creature: call", log);
        // The call sound still plays, but the fetch state is kept.
        Assert.Same(Creature.fetchState, Creature.currentBehaviour);
    }

    [Fact]
    public void IdleCreatureActsEveryFiveToTenSeconds()
    {
        var play = new Play();
        var animator = Play.Get<Animator>("Creature");
        var start = Creature.transform.position;
        var acts = new List<string>();
        var idleIndexes = new HashSet<int>();
        // Sixty one-second steps: an act every five to ten seconds gives 60/10 = 6 to 60/5 = 12
        // acts, the range checked after the loop.
        for (int second = 0; second < 60; second++)
        {
            var lines = play.Run("wait 1").Split('\n').Select(l => l.Trim());
            // Only the last act name printed in each second is counted.
            var act = lines.LastOrDefault(l => new[] { "Sit", "Yawn", "Crouch", "Jump", "Move" }.Contains(l));
            if (act != null) acts.Add(act);
            if (act == "Sit") Assert.True(animator.GetBool("Sit"));
            if (act == "Yawn") Assert.True(animator.GetBool("Tired") && animator.GetBool("Yawn"));
            if (act == "Crouch") Assert.True(animator.GetBool("Crouch"));
            // The idle index is read from the animator's text form; over the run it must take more
            // than one value, all between 0 and 2.
            idleIndexes.Add(int.Parse(Regex.Match(animator.ToString(), @"idleIndex=(\d+)").Groups[1].Value));
            Assert.Matches("idles=[01]( |$)", animator.ToString());
        }
        Assert.InRange(acts.Count, 6, 12);
        Assert.Contains("Move", acts);
        Assert.True(idleIndexes.Count > 1 && idleIndexes.All(i => i >= 0 && i <= 2));
        Assert.NotEqual(start, Creature.transform.position);
        Assert.Equal(0f, Creature.transform.position.y);
    }

    [Fact]
    public void HungerSendsTheCreatureToEatThenToCryAtAnEmptyBowl()
    {
        var play = new Play();
        var creature = Creature;
        var hunger = Play.Get<HungerController>("Creature");
        var bowl = Play.Get<FoodBowl>("FoodBowl");
        var neck = Engine.Find("Neck").transform;
        // After ten seconds hunger sits between 34 and 35.
        play.Run("wait 10");
        Assert.InRange(hunger.currentHunger, 34f, 35f);
        // One-second ticks, for up to 100 s, until the eat state starts; it starts once hunger has
        // reached about 70.
        play.Until(log => creature.currentBehaviour == creature.eatState, 100, 1);
        Assert.InRange(hunger.currentHunger, 70f, 71f);
        // Sixtieth-second ticks catch the quoted log line on its first frame, so food and hunger
        // are sampled from the start of the meal.
        play.Until(log => log.Contains("Voy a comer :D"), 10, 1 / 60f);
        float food = bowl.fillValue, hungry = hunger.currentHunger;
        var necks = new HashSet<int>();
        // Twenty 0.05 s waits make one second, in which the bowl loses about 10 and hunger about
        // 9.5, while the neck's z angle swings across 290 to 295 degrees.
        for (int i = 0; i < 20; i++)
        {
            play.Run("wait 0.05");
            necks.Add((int)neck.localRotation.eulerAngles.z);
        }
        Assert.InRange(food - bowl.fillValue, 9f, 11f);
        Assert.InRange(hungry - hunger.currentHunger, 8.5f, 10.5f);
        Assert.True(necks.Min() < 290 && necks.Max() > 295, "the neck bobs");
        var eating = creature.creatureSounds.eatAudioSource;
        Assert.True(eating.isPlaying);
        Assert.Equal("eating", eating.clip.name);
        Assert.NotEqual(1f, eating.pitch);
        play.Until(log => log.Contains("Estoy comido XD"), 10);
        play.Until(log => creature.currentBehaviour == creature.idleState, 3);
        Assert.True(creature.movementController.moving || creature.animator.GetBool("Moving"));
        // Up to 200 s for the line printed when the creature is hungry and the bowl is empty.
        play.Until(log => log.Contains("Tengo hambre, no hay comida"), 200, 1);
        var cry = play.Run("wait 6");
        Assert.Contains("[sound] Creature: cry", cry);
        Assert.True(creature.animator.GetBool("cry"));
        // A dot above 0.9 means it faces the player within about 26 degrees while it cries.
        Assert.True(Vector3.Dot(creature.transform.forward, -creature.transform.position.normalized) > 0.9f);
        // Refilling the bowl during the cry sends the creature back to eat within two seconds and
        // clears the cry flag.
        play.Run("look FoodBowl", "click");
        play.Until(log => log.Contains("Voy a comer :D"), 2);
        Assert.Contains("Estoy comiendo", play.Run("wait 0.1"));
        Assert.False(creature.animator.GetBool("cry"));
    }

    [Fact]
    public void WalkingShowsItsPathLeavesStepsAndDust()
    {
        var play = new Play();
        var line = Play.Get<LineRenderer>("Creature");
        var agent = Play.Get<NavMeshAgent>("Creature");
        play.Run("look Creature", "click", "wait 1", "click");
        // Per-frame ticks catch the first dust clone while it is still beside the foot that made
        // it.
        var steps = play.Until(log => Engine.Find("StepDust(Clone)") != null, 2, 1 / 60f);
        Assert.Contains("[sound] Creature: step", steps);
        var dust = Engine.Find("StepDust(Clone)");
        Assert.True(Vector3.Distance(dust.transform.position, Engine.Find("LeftFoot").transform.position) < 0.05f);
        Assert.True(line.enabled);
        // The positions are taken from the LineRenderer line of the creature's printout.
        var corners = Regex.Match(play.Run("show Creature"), @"LineRenderer: enabled True positions \[(.*?)\]").Groups[1].Value;
        Assert.EndsWith(agent.destination.ToString(), corners);
        // Two points, the start and the agent's destination, mean a straight path.
        Assert.Equal(2, Regex.Matches(corners, @"\(").Count);
        play.Run("wait 1.6");
        Assert.False(dust.activeInHierarchy);
        // When the path ends, the line is switched off within the next 0.1 s.
        play.Until(log => !agent.hasPath, 3);
        play.Run("wait 0.1");
        Assert.False(line.enabled);
    }

    [Fact]
    public void TheCreatureFetchesTheThrownBallToThePlayer()
    {
        var play = new Play();
        var creature = Creature;
        var ball = Engine.Find("Ball");
        play.Run("look Ball", "click", "look 0 2 6", "click");
        Assert.Same(creature.fetchState, creature.currentBehaviour);
        // The creature shows the ball flag only once the ball has almost stopped, below 0.15 units
        // per second.
        var log = play.Until(l => creature.animator.GetBool("Pelota"), 15);
        Assert.True(ball.GetComponent<Rigidbody>().velocity.magnitude < 0.15f);
        log += play.Until(l => ball.transform.parent == creature.mouthTransform, 3);
        Assert.Contains("[sound] Ball: bite", log);
        play.Until(l => creature.currentBehaviour == creature.attentionState, 15);
        Assert.Null(ball.transform.parent);
        // It drops the ball 2.8 to 3.4 units from the player, farther out than the 1.5 to 2.2
        // where a call stops it.
        Assert.InRange(Play.Flat(creature.transform.position, Vector3.zero), 2.8f, 3.4f);
        play.Run("wait 2");
        Assert.True(ball.GetComponent<PickableObject>().pickable);
    }

    [Fact]
    public void TheCreatureGivesUpWhenThePlayerTakesTheBallBack()
    {
        var play = new Play();
        var creature = Creature;
        // The player takes the ball back two seconds after the throw, so the ball is parented to
        // the holder again.
        play.Run("look Ball", "click", "look 0 2 6", "click", "wait 2", "look Ball", "click");
        Assert.Equal("Pop", Engine.Find("Ball").transform.parent.name);
        // Three seconds later the creature is still in the fetch state but standing still; by 3.7
        // s it has gone back to idle.
        play.Run("wait 3");
        Assert.Same(creature.fetchState, creature.currentBehaviour);
        Assert.False(creature.movementController.moving);
        play.Run("wait 0.7");
        Assert.Same(creature.idleState, creature.currentBehaviour);
    }

    [Fact]
    public void ARethrowOrHungerDuringTheFetchLeavesNoSecondBite()
    {
        // Three separate runs, each with a fresh Play: a rethrow during the chase, a rethrow once
        // the ball flag is set, and hunger once the flag is set.
        foreach (var during in new[] { "chase", "dip", "hunger" })
        {
            var play = new Play();
            var creature = Creature;
            play.Run("look Ball", "click", "look 0 2 6", "click");
            if (during == "chase") play.Run("wait 2");
            else play.Until(l => creature.animator.GetBool("Pelota"), 15);
            if (during == "hunger")
            {
                // Hunger is set directly to 75, above the level at which the eat state started
                // earlier.
                creature.GetComponent<HungerController>().currentHunger = 75;
                Assert.DoesNotContain("Ball: bite", play.Until(l => l.Contains("Voy a comer"), 10) + play.Run("wait 2"));
                continue;
            }
            // Handlers are pressed on the ball and camera, then the ball is thrown again toward
            // (0, 2, 4); only one bite may follow.
            play.Run("press Ball Click", "press Camera Click", "look 0 2 4", "click");
            var log = play.Until(l => creature.currentBehaviour == creature.attentionState, 30);
            Assert.Single(Regex.Matches(log, "Ball: bite"));
            Assert.InRange(Play.Flat(creature.transform.position, Vector3.zero), 2.8f, 3.4f);
        }
    }

    [Fact]
    public void AToyInTheAirMakesTheCreatureGrowlButAPickableOneIsSilent()
    {
        var play = new Play();
        // The ball is thrown toward (-3, 1.5, 2), and the creature growls within two seconds while
        // it is in the air.
        play.Run("look Ball", "click", "look -3 1.5 2", "click");
        play.Until(log => log.Contains("[sound] Creature: growl"), 2);
        Assert.True(Creature.animator.GetBool("angry"));

        play = new Play();
        var ball = Engine.Find("Ball").transform;
        var resting = ball.position;
        // A second scene places the creature 0.3 left of and 0.1 below the resting ball, so it
        // pushes the ball without a bounce or growl.
        Creature.transform.position = resting + new Vector3(-0.3f, -0.1f, 0);
        var log = play.Run("wait 0.1");
        Assert.True(ball.position.x > resting.x, "the creature pushed the ball");
        Assert.DoesNotContain("[sound] Ball: bounce", log);
        Assert.DoesNotContain("growl", log);
        Assert.False(Creature.animator.GetBool("angry"));
    }
}
