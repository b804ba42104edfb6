/*
 * Runs the scene controller entity against a cloud API at the base URL given as the first
 * argument, or a loopback default, and prints every property change it raises. It sends the
 * initial state, syncs two scenes, then recalls an empty id and scene "1". Because the licence
 * callback refuses, the tests lead one to expect the recall of "1" not to reach the cloud.
 */
using System;
using System.Collections.Generic;
using LevitonDecoraDriver.Definitions;
using LevitonDecoraDriver.Models;

namespace LevitonDecoraDriver.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The empty second argument is the access token, which goes out unchanged as the
            // Authorization header.
            var api = new LevitonApiClient(args.Length > 0 ? args[0] : "http://127.0.0.1:5390", "");
            var entity = new LevitonSceneControllerEntity("controller", "residence", api, Console.WriteLine, feature =>
            {
                Console.WriteLine("Licence refused: " + feature);
                return false;
            });
            entity.PropertyChanged += (id, value) =>
            {
                // Values that are not a scene dictionary, such as the light's false, print as they
                // stand.
                var scenes = value.Value as IDictionary<string, SceneControllerScene>;
                Console.WriteLine(id + " = " + (scenes == null ? value.Value : scenes.Count + " scenes"));
                if (scenes != null)
                {
                    foreach (var kv in scenes)
                    {
                        Console.WriteLine("  " + kv.Key + ": " + kv.Value.Name + ", active " + kv.Value.IsActive);
                    }
                }
            };

            entity.NotifyInitialState();
            // Scene "2" has no name; the tests expect it to be published as "Scene 2".
            entity.SyncScenes(new[] { new LevitonScene { Id = "1", Name = "Evening" }, new LevitonScene { Id = "2" } });
            // The tests expect an empty id only to be logged.
            entity.SceneControllerRecallScene("");
            entity.SceneControllerRecallScene("1");
        }
    }
}
