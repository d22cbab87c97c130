using System.Collections.Generic;
using Audio;
using FMOD.Studio;
using FMODUnity;
using MoreMountains.Feedbacks;
using ShoutcasterManager;
using UnityEngine;
using Xunit;
using static Arena;

public class AudioTests : SceneTest
{
    [Fact]
    public void TheFmodFeedbackPlaysItsEventOnceAtItsPositionAndAnUnassignedOneNothing()
    {
        MMFeedbacks feedbacks = Sound(Make("Speaker", new Vector3(1, 2, 3)), "event:/Boom");
        Run(1);
        feedbacks.PlayFeedbacks();
        EventInstance played = Assert.Single(RuntimeManager.Events);
        Assert.Equal(("event:/Boom", 1f, 3f), (played.Path, played.Position.x, played.Position.z));
        feedbacks.GetComponent<FModEventFeedback>().EventName = default;
        feedbacks.PlayFeedbacks();
        Assert.Single(RuntimeManager.Events);
    }

    static Dictionary<string, float> Announcement(TriggerStates state, PlayerColors color, int interactionType) => new Dictionary<string, float>
    {
        ["TriggerState"] = (float)state, ["PlayerColor"] = (float)color, ["InteractionType"] = interactionType
    };

    [Fact]
    public void TheShoutcasterFeedbackAnnouncesItsStateColourAndInteraction()
    {
        Level();
        GameObject holder = Make("Announcer", Vector3.zero);
        ShoutcasterFeedback feedback = holder.AddComponent<ShoutcasterFeedback>();
        feedback.playerColor = PlayerColors.Blue;
        feedback.interactionType = 2;
        Run(1);
        holder.AddComponent<MMFeedbacks>().PlayFeedbacks();
        EventInstance announcement = RuntimeManager.Events[^1];
        Assert.Equal("event:/Shoutcaster", announcement.Path);
        Assert.Equal(Announcement(TriggerStates.Win, PlayerColors.Blue, 2), announcement.Parameters);
    }

    [Fact]
    public void TheWinFeedbackSwitchesTheMusicToWinAndAnnouncesTheWinner()
    {
        Level();
        GameObject holder = Make("Win", Vector3.zero);
        holder.AddComponent<WinFeedback>().winColor = PlayerColors.Green;
        Run(1);
        EventInstance music = Assert.Single(RuntimeManager.Events);
        holder.AddComponent<MMFeedbacks>().PlayFeedbacks();
        Assert.Equal(("event:/Music/Arena", 1f), (music.Path, music.Parameters["Win"]));
        Assert.Equal(Announcement(TriggerStates.Win, PlayerColors.Green, 0), RuntimeManager.Events[^1].Parameters);
    }
}
