using System;
using Bosch.VideoSDK.MediaDatabase;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class TimelineTests
    {
        private static DateTime T(int minutes)
        {
            return new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Utc).AddMinutes(minutes);
        }

        [Fact]
        public void MergeKeepsSlicesPerTrackAndCutsRemoveWholeSlices()
        {
            // Overlapping slices of a track are kept apart, a slice with the same start replaces the
            // earlier one, and each track keeps its own slices.
            Timeline timeline = new Timeline();
            timeline.Merge("Camera", 1, "Video Input 1", "rtsp://camera/track1", T(0), T(30), "");
            timeline.Merge("Camera", 1, "Video Input 1", "rtsp://camera/track1", T(10), T(20), "");
            timeline.Merge("Camera", 1, "Video Input 1", "rtsp://camera/track1", T(10), T(15), "");
            timeline.Merge("Camera", 2, "Video Input 2", "rtsp://camera/track2", T(40), T(50), "");
            Timeline.Track track1 = timeline.DeviceProxies["Camera"].Tracks[1];
            Timeline.EventTrack slices1 = track1.EventTracks[EventTypeEnum.RecordingPlayback];
            Timeline.EventTrack slices2 = timeline.DeviceProxies["Camera"].Tracks[2].EventTracks[EventTypeEnum.RecordingPlayback];
            Assert.Equal(new[] { T(0), T(10) }, slices1.Slices.Keys);
            Assert.Equal(T(15), slices1.Slices[T(10)].EndTime);
            Assert.Single(slices2.Slices);

            // A track's MaxTime is the end of its latest-starting slice; the timeline spans all tracks.
            Assert.Equal(T(15), track1.MaxTime);
            Assert.Equal(T(0), timeline.MinTime);
            Assert.Equal(T(50), timeline.MaxTime);

            // Cuts remove slices ending before or starting after the time; a slice across it stays whole.
            timeline.CutBefore(T(16));
            timeline.CutAfter(T(35));
            Assert.Equal(new[] { T(0) }, slices1.Slices.Keys);
            Assert.Equal(T(30), slices1.Slices[T(0)].EndTime);
            Assert.Empty(slices2.Slices);
            Assert.Equal(T(30), timeline.MaxTime);

            // With no slice left, the range is empty.
            timeline.CutAfter(T(-1));
            Assert.Equal(DateTime.MaxValue, timeline.MinTime);
            Assert.Equal(DateTime.MinValue, timeline.MaxTime);
        }
    }
}
