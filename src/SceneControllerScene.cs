/*
 * Scene entry that is published to the host. Every property except IsActive is fixed at
 * construction.
 */
using System.Collections.Generic;

namespace LevitonDecoraDriver.Definitions
{
    public enum SceneControllerSceneType
    {
        Light
    }

    public class SceneControllerScene
    {
        public SceneControllerScene(string name, bool visibleToProgrammer, bool visibleOnWallControl, bool isActive, IList<SceneControllerSceneType> sceneTypes)
        {
            Name = name;
            VisibleToProgrammer = visibleToProgrammer;
            VisibleOnWallControl = visibleOnWallControl;
            IsActive = isActive;
            SceneTypes = sceneTypes;
        }

        public string Name { get; }
        public bool VisibleToProgrammer { get; }
        public bool VisibleOnWallControl { get; }
        /// <summary>
        /// It is settable so a recall can flip scenes in place; the tests expect only the recalled
        /// one to be true.
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// The list passed in is stored, not copied.
        /// </summary>
        public IList<SceneControllerSceneType> SceneTypes { get; }
    }
}
