/*
 * Drives the scene controller entity with xUnit and records every property change and log line in
 * lists. xUnit makes a new instance for each test, so the lists start empty every time. The sync
 * tests check keys, names and notifications without any request, while the recall tests start a
 * loopback cloud, each on its own port, and check what it heard.
 */
using System.Collections.Generic;
using System.Linq;
using LevitonCloudStandIn;
using LevitonDecoraDriver.Definitions;
using LevitonDecoraDriver.Models;
using Xunit;

namespace LevitonDecoraDriver.Tests
{
    public class DriverTests
    {
        /// <summary>
        /// Holds the property id and raw value of each PropertyChanged, in order.
        /// </summary>
        private readonly List<(string Id, object Value)> _heard = new List<(string Id, object Value)>();
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// The licence callback gives the same answer for every feature asked.
        /// </summary>
        private LevitonSceneControllerEntity NewEntity(string baseUrl, bool licensed)
        {
            var entity = new LevitonSceneControllerEntity("controller", "r1", new LevitonApiClient(baseUrl, "token"), _log.Add, feature => licensed);
            entity.PropertyChanged += (id, value) => _heard.Add((id, value.Value));
            return entity;
        }

        [Fact]
        public void SyncScenesPublishesScenesKeyedById()
        {
            // Nothing listens on port 1, but these tests never recall, so no request is sent.
            NewEntity("http://127.0.0.1:1", true).SyncScenes(new[]
            {
                new LevitonScene { Id = "1", Name = "Evening" },
                new LevitonScene { Id = "7" },
                null,
                new LevitonScene { Name = "No id" },
                new LevitonScene { Id = "1", Name = "Night" },
            });

            // Single also proves that the whole sync raised exactly one change.
            Assert.Equal("sceneController:scenes", _heard.Single().Id);
            var scenes = (IDictionary<string, SceneControllerScene>)_heard[0].Value;
            // The null and the id-less scene are dropped, and the repeated "1" keeps its first
            // position.
            Assert.Equal(new[] { "1", "7" }, scenes.Keys);
            // The later duplicate's name replaces "Evening".
            Assert.Equal("Night", scenes["1"].Name);
            Assert.Equal("Scene 7", scenes["7"].Name);
        }

        [Fact]
        public void NotifyInitialStateReportsOffThenScenes()
        {
            NewEntity("http://127.0.0.1:1", true).NotifyInitialState();

            Assert.Equal(new[] { "light:isOn", "sceneController:scenes" }, _heard.Select(h => h.Id));
            // The light is reported off before the scenes are reported.
            Assert.Equal(false, _heard[0].Value);
        }

        [Fact]
        public void RecallActivatesSceneInCloudAndMarksItActive()
        {
            // The cloud holds only "1" and "2", so recalling "3" gets a 404 and
            // EnsureSuccessStatusCode throws.
            var cloud = new LevitonCloud("http://127.0.0.1:5391/", "1", "2");
            var entity = NewEntity("http://127.0.0.1:5391", true);
            entity.SyncScenes(new[] { new LevitonScene { Id = "1" }, new LevitonScene { Id = "2" }, new LevitonScene { Id = "3" } });

            entity.SceneControllerRecallScene("2");
            Assert.Equal(new[] { "r1/2" }, cloud.Activated);
            // Values follow sync order 1, 2, 3, and only "2" is active.
            Assert.Equal(new[] { false, true, false }, entity.SceneControllerScenes.Values.Select(s => s.IsActive));
            // One notification comes from the sync and one from the recall.
            Assert.Equal(2, _heard.Count(h => h.Id == "sceneController:scenes"));

            entity.SceneControllerRecallScene("3");
            // The failure is expected in the log rather than as an exception out of the recall.
            Assert.StartsWith("Leviton: ActivateScene failed for id=3", _log.Last());
            // A failed recall leaves the earlier active scene as it was.
            Assert.True(entity.SceneControllerScenes["2"].IsActive);
        }

        [Fact]
        public void RecallDoesNothingWithoutLicenceOrId()
        {
            // A different port from 5391 keeps the two listeners from clashing.
            var cloud = new LevitonCloud("http://127.0.0.1:5392/", "1");
            var entity = NewEntity("http://127.0.0.1:5392", false);
            entity.SyncScenes(new[] { new LevitonScene { Id = "1" } });

            // With the licence refused, no request arrives and the scene stays inactive.
            entity.SceneControllerRecallScene("1");
            Assert.Empty(cloud.Activated);
            Assert.False(entity.SceneControllerScenes["1"].IsActive);

            entity.SceneControllerRecallScene("");
            // Only the empty id is logged, so the refused licence adds no log line.
            Assert.Equal(new[] { "Leviton: recallScene called with empty sceneId." }, _log);
        }
    }
}
