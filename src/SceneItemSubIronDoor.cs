/*
 * An iron door half that always ends up switched on, whatever its hold state.
 */
using UnityEngine;

public class SceneItemSubIronDoor : SceneItemIronDoor {

        public SceneItemSubIronDoor () { }

        /// <summary>
        /// Sets isTrigger to false without calling base.Init.
        /// </summary>
        protected override void Init () {
                isTrigger = false;
        }

        public override void HoldOff () {
                isTrigger = false;
                Switch (true);
        }

        public override void HoldOn () {
                isTrigger = false;
                Switch (true);
        }

}
