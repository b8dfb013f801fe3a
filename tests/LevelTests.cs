/*
 * These tests play whole levels and check what the player sees and what the game reports: basket
 * layout, the countdown, swipes, scoring and streaks, lives and the continue dialog, power-ups,
 * pausing and scenery. Each test first sets a starting state, such as stored lives, XP, sign-in or
 * ads. It then starts a level and feeds text commands (touches, hits, clicks, waits, camera moves)
 * through Run, Perfect and Miss. Their returned text carries the printed sounds, music, ads and
 * reports that the asserts search.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// This hit sequence is a shot that touches the ring between the basket triggers. In the
    /// scoring test it is worth 1 point, taking the score from 11 to 12.
    /// </summary>
    const string RingPass = "hit basket_trigg0|hit ring|hit basket_trigg";

    static Rigidbody Ball => Get<Rigidbody>("Ball");

    [Fact]
    public void A_level_lays_out_its_baskets_then_counts_down_with_sounds()
    {
        // Level 0 lays out four baskets, the first at y = -10 and each next one 8 to 17 units
        // lower, all at x = 0.
        string printed = Run("load 3 0");
        Basket[] baskets = Baskets();
        Assert.Equal(4, baskets.Length);
        Assert.Equal(-10, baskets[0].transform.position.y);
        for (int i = 1; i < baskets.Length; i++)
            Assert.InRange(baskets[i - 1].transform.position.y - baskets[i].transform.position.y, 8, 17);
        Assert.All(baskets, b => Assert.Equal(0, b.transform.position.x));
        Assert.Equal("3", TextOf("ReadyText"));
        Assert.Contains("sound: Three", printed);

        // 1.05 s in, the text reads "2". After 2.1 s more (3.15 s in all) the countdown has ended:
        // normal music starts, Ready is gone and the time scale is back to 1.
        Run("wait 1.05");
        Assert.Equal("2", TextOf("ReadyText"));
        Assert.Contains("music: Normal", Run("wait 2.1"));
        Assert.Null(Obj("Ready"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void A_tap_skips_the_countdown()
    {
        // Touching down and up during the countdown ends it with no wait.
        Run("load 3 0", "touch began 500 500", "touch ended 500 500");

        Assert.Null(Obj("Ready"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void A_swipe_sets_the_ball_speed_from_its_length_and_spins_it_its_way()
    {
        StartLevel(0);

        // A 540 px swipe is half the 1080 px width and gives (3.5, 4), half the (7, 8) of a
        // full-width swipe. A rightward swipe adds 2000 to the base spin of 3000.
        Run("touch began 300 900", "touch ended 840 900");
        Assert.Equal(new Vector3(3.5f, 4, 0), Ball.velocity);
        Assert.Equal(3000 + 2000, Ball.angularVelocity.z);

        // A full right-to-left swipe makes x negative while y stays up, and the spin is the base
        // 3000 alone.
        Run("touch began 1080 900", "touch ended 0 900");
        Assert.Equal(new Vector3(-7, 8, 0), Ball.velocity);
        Assert.Equal(3000, Ball.angularVelocity.z);
    }

    [Fact]
    public void A_perfect_pass_scores_eleven_a_ring_pass_one_and_the_top_basket_goes_below_the_last()
    {
        StartLevel(0);
        Basket top = Baskets()[0];

        // A perfect scores 1 plus the floating "Perfect +10".
        Perfect();
        Assert.Equal("11", TextOf("Score"));
        Assert.Contains(Engine.All<TextMesh>(), t => t.text == "Perfect +10");

        // The ring pass adds only 1, and the basket that was on top is recycled to the bottom of
        // the four.
        Run(RingPass.Split('|'));
        Assert.Equal("12", TextOf("Score"));
        Assert.Same(top, Baskets()[3]);
    }

    [Fact]
    public void Perfect_streaks_count_doubles_hat_tricks_and_the_record_and_each_100_shows_a_bonus()
    {
        StartLevel(0);
        LevelInfo record = LevelManager.pInstance.pinfo;

        // Runs of four and two, split by a ring pass, give two doubles, one hat trick and a best
        // run of four. The score is 44 + 1 + 22 = 67, short of the bonus.
        Perfect(4);
        Run(RingPass.Split('|'));
        Perfect(2);
        Assert.Equal(2, record.PerfectShotsDouble);
        Assert.Equal(1, record.PerfectShotsHatTrick);
        Assert.Equal(4, record.ConsecutivePerfectShots);
        Assert.DoesNotContain(Engine.All<TextMesh>(), t => t.text == "Bonus +50");

        // 44 + 1 + 22 + 33 = 100
        Perfect(3);
        // Crossing 100 points shows "Bonus +50" once and adds it: 100 + 50 = 150.
        Assert.Single(Engine.All<TextMesh>(), t => t.text == "Bonus +50");
        Assert.Equal("150", TextOf("Score"));
    }

    [Fact]
    public void Achievements_go_out_for_the_first_hat_trick_and_50_shots_and_difficulty_comes_after_30()
    {
        StartLevel(0);

        // 3 + 1 + 26 = 30 shots leave difficulty off. The next 20 make 50 shots, and each
        // achievement is sent only once even though a longer streak follows the first hat trick.
        string reports = Perfect(3) + Run(RingPass.Split('|')) + Perfect(26);
        Assert.DoesNotContain(Baskets(), b => b.IsDifficultyApplied());
        reports += Perfect(20);

        Assert.Equal(1, Count(reports, "achievement hattrick0"));
        Assert.Equal(1, Count(reports, "achievement shots50_0"));
        Assert.Contains(Baskets(), b => b.IsDifficultyApplied());
    }

    [Fact]
    public void Recycling_keeps_the_baskets_spaced_top_to_bottom()
    {
        StartLevel(1);

        // Every third shot (i = 2 and 5) misses, and after each shot the baskets must still run
        // downward with gaps of 8 to 17.
        for (int i = 0; i < 8; i++)
        {
            if (i % 3 == 2)
                Miss();
            else
                Perfect();
            Basket[] baskets = Baskets();
            for (int j = 1; j < baskets.Length; j++)
                Assert.InRange(baskets[j - 1].transform.position.y - baskets[j].transform.position.y, 8, 17);
        }
    }

    [Fact]
    public void A_miss_or_the_fire_costs_a_life_with_its_message_and_a_heart_adds_a_stored_life()
    {
        // With four stored lives, a miss shows 2 in the level's own count, so that count starts at
        // 3.
        Menu.lives = 4;
        StartLevel(0);

        Assert.Contains("sound: Missed", Miss());
        Assert.Equal("2", TextOf("Lives"));
        TextMesh message = Engine.All<TextMesh>().Single(t => t.text == "Missed A Basket\nLife -1");

        // The message hides after its time, and its copy serves the next one.
        Run("wait 1.1");
        Assert.Null(Obj("OutOfLife"));
        // After SetDifficulty(true, false) on the second basket, a hit on Spikes costs a life. The
        // fire message is written into the same TextMesh the miss used.
        Baskets()[1].SetDifficulty(true, false);
        Run("hit Spikes");
        Assert.Equal("1", TextOf("Lives"));
        Assert.Equal("Fire is Bad\nLife -1", message.text);

        // A heart raises the stored lives from 4 to 5, leaves the level's count at 1 and is
        // removed.
        Run("hit heart");
        Assert.Equal(5, Menu.lives);
        Assert.Equal("1", TextOf("Lives"));
        Assert.Null(Obj("Heart"));
    }

    [Fact]
    public void The_bad_zone_mirrors_steering_and_turns_light_and_music_to_danger_until_the_good_zone()
    {
        StartLevel(0);

        // Each zone is laid under the basket recycled at its shot and met after passing that one.
        Perfect(14);
        // The bad zone appears only with the 15th perfect, and the ball meets its toggle three
        // shots later.
        Assert.Null(Obj("Bad"));
        Perfect(1);
        Assert.NotNull(Obj("Bad"));
        Perfect(3);
        // In the zone, danger music plays and the same 540 px rightward swipe gives x = -3.5,
        // mirrored from the swipe test.
        Assert.Contains("music: Danger", Run("hit togglesb", "touch began 300 900", "touch ended 840 900", "wait 1"));
        Assert.Equal(-3.5f, Ball.velocity.x);
        Assert.InRange(Get<Light>("Light").color.g, 0, 0.05f);

        // The good zone comes five shots after the bad one, at the 20th perfect.
        Perfect(1);
        Assert.Null(Obj("Good"));
        Perfect(1);
        Assert.NotNull(Obj("Good"));
        Perfect(3);
        // Its toggle brings back the normal music and lifts the light's green to near 1.
        Assert.Contains("music: Normal", Run("hit togglesg", "wait 1"));
        Assert.InRange(Get<Light>("Light").color.g, 0.95f, 1);
    }

    [Fact]
    public void Out_of_lives_the_dialog_sells_a_continue_for_stored_lives_then_counts_down()
    {
        // With five stored lives, the fourth miss opens the dialog. Time stops and a continue
        // costs 1 life.
        Menu.lives = 5;
        StartLevel(0);

        Miss(4);
        Assert.NotNull(Obj("ContinueDialog"));
        Assert.Equal("1", TextOf("LifeCost"));
        Assert.Equal(0, Time.timeScale);

        // Spending a life leaves 4 stored lives, saves them under LIVES, closes the dialog and
        // runs the countdown again.
        Run("click SpendLife");
        Assert.Equal(4, Menu.lives);
        Assert.Equal(4, PlayerPrefs.GetInt("LIVES"));
        Assert.Null(Obj("ContinueDialog"));
        Run("wait 3.2");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Each_continue_costs_one_life_more_and_the_ad_is_offered_once_a_level()
    {
        // Three stored lives pay for continues costing 1 and then 2, leaving 0. The third continue
        // costs 3 and can't be bought.
        Menu.lives = 3;
        StartLevel(0);

        Miss(4);
        Run("click SpendLife", "wait 3.2");
        Miss();
        Assert.Equal("2", TextOf("LifeCost"));
        Run("click SpendLife", "wait 3.2");
        Miss();
        Assert.Equal("3", TextOf("LifeCost"));
        Assert.False(Get<Button>("SpendLife").interactable);

        // The ad grants the last continue. The next miss loses the level with no dialog.
        Assert.Contains("ad shown: rewardedVideo", Run("click WatchAd", "wait 3.2"));
        Assert.Contains("sound: LevelLost", Miss());
        Assert.Null(Obj("ContinueDialog"));
    }

    [Fact]
    public void Closing_the_dialog_ends_the_level_saves_the_best_score_and_shows_the_end_screen()
    {
        StartLevel(0);
        Perfect();
        Miss(4);

        // One perfect (11 points), then the dialog closed: waiting 1.6 s reports 11 to the
        // leaderboard, shows an interstitial and fills the end screen.
        string printed = Run("click Close", "wait 1.6");
        Assert.Equal(11, Menu.score);
        Assert.Contains("leaderboard board0: score 11", printed);
        Assert.Contains("interstitial shown", printed);
        Assert.Equal("11", TextOf("InfoScore"));
        Assert.Equal("1", TextOf("InfoPerfects"));

        // Reloading the level keeps 11 as its best score.
        Run("load 3 0");
        Assert.Equal(11, LevelManager.pInstance.pinfo.Score);
    }

    [Fact]
    public void The_end_screen_card_shows_xp_progress_carrying_full_levels_over()
    {
        // 995 stored XP plus the 11 points makes 1006. A full level of 1000 carries over into
        // CurrentLevel 1, leaving 6/1000, a fill of 0.006.
        PlayerPrefs.SetInt("CurrentXP", 995);
        StartLevel(0);
        Perfect();

        Run("ads off");
        Miss(4);
        Run("wait 1.6");
        Assert.Equal("6/1000", TextOf("XPText"));
        Assert.Equal(0.006f, Get<Image>("XPBar").fillAmount, 4);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void Reports_that_failed_are_sent_again_when_the_level_next_starts()
    {
        // While signed out, the hat trick and the final 33 fail. Signing in and loading sends both
        // again and clears SetScoreFailed0.
        Run("signin off");
        StartLevel(0);
        Perfect(3);
        Run("ads off");
        Miss(4);
        Run("wait 1.6");

        string printed = Run("signin on", "load 3 0");
        Assert.Contains("achievement hattrick0: 100%", printed);
        Assert.Contains("leaderboard board0: score 33", printed);
        Assert.Equal(0, PlayerPrefs.GetInt("SetScoreFailed0"));
    }

    [Fact]
    public void The_immune_power_up_unlocks_at_its_share_shields_the_ball_and_makes_misses_free_for_its_time()
    {
        StartLevel(0);
        // Three perfects fill the power bar to about a third, enough for Immune but not for Still.
        Perfect(3);
        Run("wait 1");
        Assert.InRange(Get<Image>("PowerFill").fillAmount, 0.32f, 0.33f);
        Assert.True(Get<Button>("Immune").interactable);
        Assert.False(Get<Button>("Still").interactable);

        // Immune drops the fill to 0.08 and shows a shield, under which a miss leaves the lives at
        // 3.
        Run("click Immune");
        Assert.Equal(0.08f, Get<Image>("PowerFill").fillAmount, 3);
        Assert.NotNull(Obj("Shield"));
        Miss();
        Assert.Equal("3", TextOf("Lives"));

        // About 5 s later the power-down sound plays, the shield goes and misses cost lives again.
        Assert.Contains("sound: PowerDown", Run("wait 5.1"));
        Assert.Null(Obj("Shield"));
        Miss();
        Assert.Equal("2", TextOf("Lives"));
    }

    [Fact]
    public void The_line_power_up_lines_the_baskets_up_under_the_ball_unturned_and_they_spread_again_after()
    {
        StartLevel(1);
        Perfect(7);

        // After seven perfects on level 1, Line puts every basket at the ball's x with zero swivel
        // and stops the ball's sideways speed.
        Run("wait 1", "click Line");
        float x = Obj("Ball").transform.position.x;
        Assert.All(Baskets(), b => Assert.Equal(x, b.transform.position.x));
        Assert.All(Baskets(), b => Assert.Equal(Vector3.zero, b.GetComponent<baskets_move>()._RotationObj.transform.eulerAngles));
        Assert.Equal(0, Ball.velocity.x);

        // 5.1 s later, at least one basket has moved off that line.
        Run("wait 5.1");
        Assert.Contains(Baskets(), b => b.transform.position.x != x);
    }

    [Fact]
    public void Pause_stops_time_and_music_and_resume_counts_down_again()
    {
        StartLevel(0);

        // Pausing sets the time scale to 0, pauses the music and disables Immune.
        Assert.Contains("music paused", Run("click Pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Get<Button>("Immune").interactable);

        // Resuming restarts the "3" countdown, and time returns to scale 1 after it.
        Run("click Resume");
        Assert.Equal("3", TextOf("ReadyText"));
        Run("wait 3.2");
        Assert.Equal(1, Time.timeScale);

        // Escape during play opens the resume dialog.
        Run("key escape");
        Assert.NotNull(Obj("ResumeDialog"));
    }

    [Fact]
    public void Baskets_swing_within_the_bounds_and_swivel_about_ten_degrees()
    {
        StartLevel(2);
        float[] start = Baskets().Select(b => b.transform.position.x).ToArray();

        // Twenty waits of 0.5 s, 10 s in all, with the bounds checked after each one.
        for (int i = 0; i < 20; i++)
        {
            Run("wait 0.5");
            foreach (Basket basket in Baskets())
            {
                float angle = basket.GetComponent<baskets_move>()._RotationObj.transform.eulerAngles.z;
                // eulerAngles come back between 0 and 360, so angles above 180 become signed: 355
                // becomes -5, inside the 10.5 limit.
                Assert.InRange(angle > 180 ? angle - 360 : angle, -10.5f, 10.5f);
                Assert.InRange(basket.transform.position.x, -3.55f, 3.55f);
            }
        }
        Assert.NotEqual(start, Baskets().Select(b => b.transform.position.x).ToArray());
    }

    [Fact]
    public void Background_pieces_leapfrog_down_and_the_border_follows_the_camera()
    {
        StartLevel(0);

        // Moving the camera to y = -21 sends Background1 to y = -40 and puts the border at the
        // camera's height.
        Run("camera 0 -21", "wait 0.1");
        Assert.Equal(-40, Obj("Background1").transform.position.y);
        Assert.Equal(-21, Obj("Border").transform.position.y);

        // At y = -41, Background2 goes to y = -60, 20 below Background1.
        Run("camera 0 -41", "wait 0.1");
        Assert.Equal(-60, Obj("Background2").transform.position.y);
    }
}
