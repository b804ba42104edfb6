/*
 * Publishes a residence's Leviton scenes as a Crestron scene-controller entity and lets the
 * control system recall them. SyncScenes rebuilds the scene dictionary from API data and pushes it
 * out. A recall must pass the license callback, then asks the API client to activate the scene,
 * marks that scene as the active one and republishes the dictionary. NotifyInitialState publishes
 * an off state and the current scene list. Notification and activation failures are logged or
 * swallowed rather than thrown.
 */
using System;
using System.Collections.Generic;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK.EntityModel;
using Crestron.DeviceDrivers.SDK.EntityModel.Attributes;
using LevitonDecoraDriver.Definitions;
using LevitonDecoraDriver.Models;

namespace LevitonDecoraDriver
{
    /// <summary>
    /// Exposes a Leviton scene as a Crestron Scene Controller JOIN.
    /// Recall is gated by a license check.
    /// </summary>
    public class LevitonSceneControllerEntity : ReflectedAttributeDriverEntity
    {
        private readonly string _residenceId;
        private readonly LevitonApiClient _api;
        private readonly Action<string> _log;
        private readonly Func<string, bool> _requireLicense;

        /// <summary>
        /// Changed only through the IsOn setter; NotifyInitialState reports false whatever this
        /// holds.
        /// </summary>
        private bool _isOn;
        private IDictionary<string, SceneControllerScene> _scenes;

        public LevitonSceneControllerEntity(string controllerId, string residenceId, LevitonApiClient api, Action<string> log, Func<string, bool> requireLicense)
            : base(controllerId)
        {
            _residenceId = residenceId;
            _api = api;
            _log = log;
            _requireLicense = requireLicense;
            _scenes = new Dictionary<string, SceneControllerScene>();
        }

        [EntityProperty("light:isOn")]
        public bool IsOn
        {
            get { return _isOn; }
            set { _isOn = value; }
        }

        [EntityProperty("sceneController:scenes")]
        public IDictionary<string, SceneControllerScene> SceneControllerScenes
        {
            get { return _scenes; }
            set { _scenes = value; }
        }

        public void SyncScenes(IEnumerable<LevitonScene> scenes)
        {
            var dict = new Dictionary<string, SceneControllerScene>();
            if (scenes != null)
            {
                foreach (var s in scenes)
                {
                    // Entries without an Id are dropped. A duplicate Id keeps the last entry
                    // because the indexer overwrites it. An unnamed scene with Id "7" is shown as
                    // "Scene 7".
                    if (s == null || string.IsNullOrEmpty(s.Id)) continue;
                    var name = string.IsNullOrEmpty(s.Name) ? "Scene " + s.Id : s.Name;
                    dict[s.Id] = new SceneControllerScene(
                        name,
                        true,                                                   // visibleToProgrammer
                        false,                                                  // visibleOnWallControl
                        false,                                                  // isActive
                        new List<SceneControllerSceneType> { SceneControllerSceneType.Light }   // sceneTypes
                    );
                }
            }
            // The dictionary is replaced as a whole rather than merged, so scenes missing from the
            // new list disappear. Any earlier active flag is lost because every new entry starts
            // inactive.
            _scenes = dict;
            TriggerScenesChanged();
        }

        public void TriggerScenesChanged()
        {
            try
            {
                NotifyPropertyChanged("sceneController:scenes",
                    CreateValueForEntries(_scenes));
            }
            catch (Exception ex) { _log?.Invoke("Leviton: TriggerScenesChanged failed: " + ex.Message); }
        }

        public void NotifyInitialState()
        {
            // Exceptions from this notification are discarded without logging, unlike those in
            // TriggerScenesChanged.
            try { NotifyPropertyChanged("light:isOn", new DriverEntityValue(false)); } catch { }
            TriggerScenesChanged();
        }

        [EntityCommand("sceneController:recallScene")]
        [EntityCommandMetadata(Programmable = true)]
        public void SceneControllerRecallScene(string sceneId)
        {
            if (string.IsNullOrEmpty(sceneId))
            {
                _log?.Invoke("Leviton: recallScene called with empty sceneId.");
                return;
            }

            // A null license callback lets every recall through. A false result returns without
            // logging here, so any message is left to the callback.
            if (_requireLicense != null && !_requireLicense("Scene activation"))
                return;

            try
            {
                _log?.Invoke("Leviton: Recalling scene id=" + sceneId);
                _api.ActivateScene(_residenceId, sceneId);
                // Runs only when ActivateScene returns without throwing, so a failed activation
                // leaves the previous active flags unchanged.
                MarkSceneActive(sceneId);
            }
            catch (Exception ex)
            {
                _log?.Invoke("Leviton: ActivateScene failed for id=" + sceneId + ": " + ex.Message);
            }
        }

        private void MarkSceneActive(string sceneId)
        {
            try
            {
                if (_scenes == null || _scenes.Count == 0) return;
                foreach (var kv in _scenes)
                {
                    if (kv.Value == null) continue;
                    // The comparison is ordinal, so "abc" and "ABC" are different scenes.
                    // Recalling an id that is not in the dictionary sets every entry to inactive.
                    kv.Value.IsActive = string.Equals(kv.Key, sceneId, StringComparison.Ordinal);
                }
                TriggerScenesChanged();
            }
            catch (Exception ex) { _log?.Invoke("Leviton: MarkSceneActive failed for id=" + sceneId + ": " + ex.Message); }
        }
    }
}
