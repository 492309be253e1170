/*
 * Checks the objects in the play zone, which are the food bowl, the ball, the basket score, the
 * television, the gaze outline and reticle, skin genetics and a shop item. Each test drives a
 * fresh Play and reads the log, components and materials. Objects are found by their scene names,
 * and where no command shows a private field it is set through reflection.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectsTests
{
    [Fact]
    public void ClickingTheBowlRefillsItUntilFull()
    {
        var play = new Play();
        var food = Engine.Find("Food").transform;
        var sound = Play.Get<AudioSource>("FoodBowl");
        // The food starts at half scale.
        Assert.Contains("scale (0.50, 0.50, 0.50)", play.Run("show Food"));
        var log = play.Run("look FoodBowl", "click");
        Assert.Contains("Refilling", log);
        Assert.Contains("[sound] FoodBowl: refill", log);
        // After 0.75 s the scale is 0.7 to 0.8, a growth of 0.2 to 0.3; one more second brings it
        // to 1 and the full message.
        play.Run("wait 0.75");
        Assert.InRange(food.localScale.x, 0.7f, 0.8f);
        Assert.Contains("Food bowl full", play.Run("wait 1"));
        Assert.Equal(1f, food.localScale.x);
        Assert.False(sound.isPlaying);
        // Clicking a full bowl plays no sound.
        log = play.Run("click", "wait 0.5");
        Assert.DoesNotContain("[sound] FoodBowl", log);
        Assert.False(sound.isPlaying);

        play = new Play();
        // Selecting the bowl through OnSelect refills it just as a gaze click does.
        Assert.Contains("[sound] FoodBowl: refill", play.Run("press FoodBowl OnSelect"));
        Assert.Contains("Food bowl full", play.Run("wait 2"));
    }

    [Fact]
    public void TheBallIsPickedThenThrownAlongTheGazeAndComesToRest()
    {
        var play = new Play();
        var ball = Engine.Find("Ball");
        var body = ball.GetComponent<Rigidbody>();
        Assert.Contains("[sound] Ball: pick", play.Run("look Ball", "click"));
        Assert.Equal("Pop", ball.transform.parent.name);
        // While held, the ball is on layer 2; after the throw it goes back to layer 0.
        Assert.Equal(2, ball.layer);
        Assert.Contains("[sound] Ball: throw", play.Run("look 0 2 6", "click"));
        // The throw sets the velocity to the gaze direction times 6.
        Assert.True(Vector3.Distance(body.velocity, Camera.main.transform.forward * 6) < 0.01f);
        Assert.Null(ball.transform.parent);
        Assert.Equal(0, ball.layer);
        Assert.Contains("[sound] Ball: bounce", play.Run("wait 5"));
        Assert.True(body.velocity.magnitude < 0.01f);
        // The ball comes to rest 0.1 above the ground, to two decimals, past z = 6.
        Assert.Equal(0.1f, ball.transform.position.y, 2);
        Assert.True(ball.transform.position.z > 6);
        Assert.True(ball.GetComponent<PickableObject>().pickable);
    }

    [Fact]
    public void ABallInTheBasketScoresAndTheScoreWrapsPast99()
    {
        var play = new Play();
        var score = Play.Get<Text>("Score");
        Assert.Equal("00", score.text);
        // A throw toward (2, 2, 3.5) lands in the basket.
        play.Run("look Ball", "click", "look 2 2 3.5", "click");
        play.Until(log => log.Contains("[sound] Basket: score"), 3);
        Assert.Equal("01", score.text);
        // The private score is set to 99, so the next basket must show "00", which means the
        // two-digit display wraps.
        typeof(Basket).GetField("currentScore", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(Play.Get<Basket>("Basket"), 99);
        play.Run("wait 2", "look Ball", "click", "look 2 2 3.5", "click");
        play.Until(log => log.Contains("[sound] Basket: score"), 3);
        Assert.Equal("00", score.text);
    }

    [Fact]
    public void TheTelevisionSwitchesAndChangesChannelsOnlyWhileOn()
    {
        var play = new Play();
        var screen = Engine.Find("Screen");
        var animator = screen.GetComponent<Animator>();
        Assert.False(screen.activeSelf);
        Assert.Contains("[sound] Television: switchOn", play.Run("look Power", "click"));
        Assert.True(screen.activeSelf);
        // Three ChannelUp clicks print 1, 2, 0, so the channel wraps after 2; Substring(13) strips
        // the 13-character prefix "New channel: ".
        var log = play.Run("wait 0.5", "look ChannelUp", "click", "click", "click");
        Assert.Equal(new[] { "1", "2", "0" }, log.Split('\n').Where(l => l.StartsWith("New channel: ")).Select(l => l.Trim().Substring(13)));
        // Splitting on a marker gives one more piece than the number of times it appears.
        Assert.Equal(3, log.Split("[sound] Television: button").Length - 1);
        Assert.Equal(3, log.Split("[sound] Television: channel").Length - 1);
        Assert.True(animator.GetBool("Forward"));
        Assert.False(animator.GetBool("Backward"));
        Assert.Contains("New channel: 2", play.Run("look ChannelDown", "click"));
        Assert.True(animator.GetBool("Backward"));
        Assert.Contains("[sound] Television: switchOff", play.Run("look Power", "click"));
        Assert.False(screen.activeSelf);
        // With the set off, the button still clicks but nothing about a channel is printed;
        // "channelup" is removed so the gaze target's name doesn't match.
        log = play.Run("wait 0.5", "look ChannelUp", "click");
        Assert.Contains("[sound] Television: button", log);
        Assert.DoesNotContain("channel", log.ToLowerInvariant().Replace("channelup", ""));
    }

    [Fact]
    public void TheGazeOutlinesWhatItHitsAndMovesTheReticle()
    {
        var play = new Play();
        var ball = Play.Get<Renderer>("Ball").material;
        var bowl = Play.Get<Renderer>("FoodBowl").material;
        var reticle = Engine.Find("Reticle").transform;
        play.Run("look Ball");
        // The object under the gaze switches to the outline shader and goes back to Standard when
        // the gaze leaves it.
        Assert.Equal("Custom/Outline", ball.shader.name);
        play.Run("look FoodBowl", "wait 0.1");
        Assert.Equal("Standard", ball.shader.name);
        Assert.Equal("Custom/Outline", bowl.shader.name);
        // The reticle sits on the raycast hit point; looking at the empty sky at (0, 10, 0) leaves
        // it where it was.
        Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out var hit);
        Assert.Equal(hit.point, reticle.position);
        play.Run("look 0 10 0", "wait 0.1");
        Assert.Equal(hit.point, reticle.position);
        Assert.Equal("Standard", bowl.shader.name);
    }

    [Fact]
    public void EachGenerationDerivesFromTheLast()
    {
        var play = new Play();
        var skins = Enumerable.Range(1, 4).Select(i => Play.Get<SkinnedMeshRenderer>("Skin" + i).materials[0]).ToArray();
        // All four skins start with the same colour and pattern 2.
        Assert.All(skins, m => Assert.Equal(new Color(0.8f, 0.5f, 0.2f), m.GetColor("_ColorSkin")));
        Assert.All(skins, m => Assert.Equal(2f, m.GetFloat("_NumberPattern")));
        bool patternMoved = false;
        for (int generation = 0; generation < 30; generation++)
        {
            var colors = skins.Select(m => m.GetColor("_ColorSkin")).ToArray();
            var patterns = skins.Select(m => m.GetFloat("_NumberPattern")).ToArray();
            var log = play.Run("press Genetics NewGeneration");
            Assert.Contains("Color new generation", log);
            Assert.Contains("Pattern new generation", log);
            for (int i = 0; i < skins.Length; i++)
            {
                var c = skins[i].GetColor("_ColorSkin");
                foreach (var (now, before) in new[] { (c.r, colors[i].r), (c.g, colors[i].g), (c.b, colors[i].b) })
                    Assert.InRange(now, before * 0.9f - 1e-5f, Math.Min(1f, before * 1.1f + 1e-5f));
                Assert.InRange(skins[i].GetFloat("_NumberPattern"), 0, 3);
                float step = Math.Abs(skins[i].GetFloat("_NumberPattern") - patterns[i]);
                // The pattern moves by 0 or 1 per generation within 0 to 3, and over thirty
                // generations it must move at least once.
                Assert.True(step == 0 || step == 1);
                patternMoved |= step == 1;
            }
        }
        Assert.True(patternMoved);
    }

    [Fact]
    public void ShopItemsAreSelectedAndThrownOnlyWhileInUse()
    {
        var play = new Play();
        var toyObject = new GameObject("Toy");
        toyObject.AddComponent<BoxCollider>();
        var toy = toyObject.AddComponent<Toy>();
        var body = toy.GetComponent<Rigidbody>();
        body.useGravity = false;
        toy.transform.position = new Vector3(0, 0, 2);
        // While the toy is selected, selecting the bowl only reports the selection and does not
        // refill it.
        toy.OnSelect();
        var log = play.Run("press FoodBowl OnSelect");
        Assert.Contains("FoodBowl selected.", log);
        Assert.DoesNotContain("Refilling", log);
        // A throw from (0, 0, 2) toward (0, 0, 10) gives a speed of 9.52 with y/speed = 0.5, a
        // launch 30 degrees up.
        toy.ThrowItem(toy, new Vector3(0, 0, 10));
        Assert.Equal(9.52f, body.velocity.magnitude, 2);
        Assert.Equal(0.5f, body.velocity.y / body.velocity.magnitude, 3);
        // After the throw the toy is no longer in use, so the bowl refills again and a second
        // throw leaves the velocity at zero.
        Assert.Contains("Refilling", play.Run("press FoodBowl OnSelect"));
        body.velocity = Vector3.zero;
        toy.ThrowItem(toy, new Vector3(0, 0, 10));
        Assert.Equal(Vector3.zero, body.velocity);
    }
}
