using System.Collections.Generic;
using System.Linq;
using LevitonDecoraDriver.Definitions;
using LevitonDecoraDriver.Models;
using Xunit;

namespace LevitonDecoraDriver.Tests
{
    public class DriverTests
    {
        private readonly List<(string Id, object Value)> _heard = new List<(string Id, object Value)>();
        private readonly List<string> _log = new List<string>();

        private LevitonSceneControllerEntity NewEntity(string baseUrl, bool licensed)
        {
            var entity = new LevitonSceneControllerEntity("controller", "r1", new LevitonApiClient(baseUrl, "token"), _log.Add, feature => licensed);
            entity.PropertyChanged += (id, value) => _heard.Add((id, value.Value));
            return entity;
        }

        [Fact]
        public void SyncScenesPublishesScenesKeyedById()
        {
            NewEntity("http://127.0.0.1:1", true).SyncScenes(new[]
            {
                new LevitonScene { Id = "1", Name = "Evening" },
                new LevitonScene { Id = "7" },
                null,
                new LevitonScene { Name = "No id" },
                new LevitonScene { Id = "1", Name = "Night" },
            });

            Assert.Equal("sceneController:scenes", _heard.Single().Id);
            var scenes = (IDictionary<string, SceneControllerScene>)_heard[0].Value;
            Assert.Equal(new[] { "1", "7" }, scenes.Keys);
            Assert.Equal("Night", scenes["1"].Name);
            Assert.Equal("Scene 7", scenes["7"].Name);
        }

        [Fact]
        public void NotifyInitialStateReportsOffThenScenes()
        {
            NewEntity("http://127.0.0.1:1", true).NotifyInitialState();

            Assert.Equal(new[] { "light:isOn", "sceneController:scenes" }, _heard.Select(h => h.Id));
            Assert.Equal(false, _heard[0].Value);
        }
    }
}
