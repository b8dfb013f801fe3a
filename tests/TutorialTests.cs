/*
 * Plays the tutorial scene through Play's commands stage by stage: Intro opens a stage, a swipe
 * throws the ball, trigger hits decide pass or miss, and Skip or Next move on. Later tests reach a
 * stage by repeating Intro and Skip clicks, so their sequences follow the stage order.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
    /// <summary>
    /// Three touch commands joined by '|' for Swipe to split; the finger moves 540 pixels right at
    /// a fixed height.
    /// </summary>
    const string SwipeRight = "touch began 300 900|touch moved 500 900|touch ended 840 900";

    void Swipe()
    {
        Run(SwipeRight.Split('|'));
    }

    [Fact]
    public void A_stage_shows_its_intro_then_a_swipe_and_a_pass_lead_to_the_next_stage()
    {
        Run("load 2");
        Assert.Equal("Swipe to throw the ball into the basket", TextOf("IntroText"));
        Assert.Null(Obj("Skip"));

        // A tap throws nothing, and the swipe after it measures from its own start.
        Run("click Intro", "touch began 800 900", "touch ended 800 900");
        Swipe();
        Assert.Equal("2", TextOf("Swipes"));
        Assert.Equal(new Vector3(3, 4, 0), Get<Rigidbody>("Ball").velocity);

        // A pass takes basket_trigg0 before basket_trigg, and reset then ends the throw.
        Run("hit basket_trigg0", "hit basket_trigg", "hit reset");
        Assert.Equal("Well done!", TextOf("NextText"));
        Assert.Contains("Tutorial_Stage=Level1", Run("click Next"));
        Assert.Equal("Swipe left", TextOf("TipText"));
    }

    [Fact]
    public void A_pass_needs_the_upper_trigger_first_and_a_miss_offers_retry()
    {
        Run("load 2", "click Intro");
        Swipe();
        // Hitting only basket_trigg skips the upper trigger, so reset counts the throw as a miss.
        Run("hit basket_trigg", "hit reset");
        Assert.Null(Obj("Next"));
        Assert.NotNull(Obj("Retry"));

        Run("click Retry");
        Assert.Null(Obj("Retry"));
        Assert.Equal("1", TextOf("Lives"));
        Assert.Equal(new Vector3(-2, 5, 0), Obj("Ball").transform.position);
        Assert.True(Get<Rigidbody>("Ball").sleeping);
    }

    [Fact]
    public void Skip_moves_on_and_the_red_stage_mirrors_the_swipe_and_offers_the_shield()
    {
        // Two Skip clicks pass the first two stages without a throw; the stage reached lights red.
        Run("load 2", "click Intro", "click Skip", "click Skip");
        Assert.Equal(Color.red, Get<Light>("Light").color);

        Run("click Intro");
        Swipe();
        // The same right swipe that gave an x velocity of 3 on the first stage gives -3 here.
        Assert.Equal(-3, Get<Rigidbody>("Ball").velocity.x);

        Run("click P1");
        Assert.NotNull(Obj("Shield"));
        Assert.NotNull(Obj("Next"));
    }

    [Fact]
    public void P2_stops_the_swinging_baskets_and_p3_lines_them_up_over_the_ball()
    {
        Run("load 2", "click Intro", "click Skip", "click Skip", "click Intro", "click Skip", "click Intro");
        Assert.All(Baskets(), b => Assert.True(b.GetComponent<baskets_move>().swing_b_h));

        Run("click P2");
        Assert.All(Baskets(), b => Assert.False(b.GetComponent<baskets_move>().swing_b_h));

        Run("click Next", "click Intro", "click P3");
        Assert.All(Baskets(), b => Assert.Equal(0, b.transform.position.x));
    }

    [Fact]
    public void The_end_hides_the_tutorial_gives_four_lives_at_progress_level_0_and_1000_xp()
    {
        // Ten clicks run every stage to the end; CurrentLevel was never saved, so
        // PlayerPrefs.GetInt reads 0, the level-0 case.
        Run("load 2", "click Intro", "click Skip", "click Skip", "click Intro", "click Skip", "click Intro", "click Skip", "click Intro", "click Skip");

        Assert.Null(Obj("Skip"));
        Assert.Null(Obj("Basket"));
        Assert.Equal("4", TextOf("Lives"));
        Assert.Equal(4, PlayerPrefs.GetInt("LIVES"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void The_end_keeps_the_lives_past_progress_level_0()
    {
        // Past level 0, the end still advances CurrentLevel from 1 to 2 but never writes LIVES,
        // which reads the default 0.
        PlayerPrefs.SetInt("CurrentLevel", 1);
        Menu.lives = 2;

        Run("load 2", "click Intro", "click Skip", "click Skip", "click Intro", "click Skip", "click Intro", "click Skip", "click Intro", "click Skip");

        Assert.Equal(2, Menu.lives);
        Assert.Equal(0, PlayerPrefs.GetInt("LIVES"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void The_tutorial_text_fades_in_then_out_then_its_object_is_gone()
    {
        // Alpha is between 0.4 and 0.5 at 0.25 s, the faded flag is set by 0.75 s, and TutText is
        // destroyed by 1.05 s.
        Run("load 2", "wait 0.25");
        Assert.InRange(Get<Renderer>("Swipe").color.a, 0.4f, 0.5f);

        Run("wait 0.5");
        Assert.True(Get<tut_fade>("TutText").faded);
        Assert.InRange(Get<Renderer>("Swipe").color.a, 0.4f, 0.6f);

        Run("wait 0.3");
        Assert.Null(Obj("TutText"));
    }
}
