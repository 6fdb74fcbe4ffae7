/*
 * An arrow tower that, once HoldOff runs, repeatedly plays an attack animation and fires pooled
 * arrows left, right or both ways. An arrow is not fired toward an adjacent cell holding a solid,
 * non-physics item. Fired arrows are deactivated and recycled after 3 seconds. Direction and the
 * interval factor come from the property panel, and HoldOn stops the outer loop and empties the
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneItemTower : SceneItemBase {

        public HSkeletonAnimation skeletonAnimation;
        public SceneItemCollider itemCollider;
        /// <summary>
        /// Multiplier for the first argument of the inner IntervalTiming. It is set from
        /// "slider_count" and defaults to 1.
        /// </summary>
        private float interval = 1;
        private HObjectPool<arrow1309> arrowPool;
        private bool isTrue;
        private GameObject arrow;
        public Transform transformInit;
        /// <summary>
        /// -1 fires left and 1 fires right. Any other value, including 0, is not passed to Launch:
        /// HoldOff turns 0 into a launch on each side, and other values reach Launch but do
        /// nothing.
        /// </summary>
        private int launchDirection = -1;

        /// <summary>
        /// Handle for the outer 2 second loop only. The nested timers are started separately and
        /// are not stored here.
        /// </summary>
        private Coroutine coroutine;
        protected override void Init () {
                base.Init ();

                arrow = AssetManager.Instance.LoadGameObject ("arrow1309", string.Empty);
                // The pool is fetched by the class name, and new arrows are cloned from the arrow
                // prefab only when the pool is empty.
                arrowPool = BerryObjectPool.GetAndCreateObjectPool<arrow1309> (nameof (SceneItemTower));

                skeletonAnimation.GotoAndPlayByFrame ("idle", 0);
        }

        /// <summary>
        /// The neighbour blocks the shot only if it has no Rigidbody2D and has a Collider2D that is
        /// not a trigger. Moving bodies, trigger-only items and empty cells let the arrow fire.
        /// </summary>
        private void Launch (int direction) {
                if (direction == -1) {
                        SceneItemBase leftItem = EditMesh.Instance.GetSceneItemOne (Vector2.left + mScenePos);
                        if (leftItem != null && leftItem.GetComponent<Rigidbody2D> () == null) {

                                Collider2D collider2D = leftItem.GetComponent<Collider2D> ();
                                if (collider2D != null && !collider2D.isTrigger) {
                                        return;
                                }
                        }

                } else if (direction == 1) {
                        SceneItemBase rightItem = EditMesh.Instance.GetSceneItemOne (Vector2.right + mScenePos);
                        if (rightItem != null && rightItem.GetComponent<Rigidbody2D> () == null) {

                                Collider2D collider2D = rightItem.GetComponent<Collider2D> ();
                                if (collider2D != null && !collider2D.isTrigger) {
                                        return;
                                }
                        }
                }

                arrow1309 arrowObj = null;
                if (arrowPool.HasNext ()) {
                        arrowObj = arrowPool.GetObject ();
                        arrowObj.gameObject.SetActive (true);
                } else {
                        arrowObj = GameObject.Instantiate (arrow).GetComponent<arrow1309> ();
                }

                // The arrow spawns 0.5 units to the firing side and 0.3 units up from the tower. A
                // direction of 0 skips positioning but still calls Launch.
                if (direction < 0) {
                        arrowObj.transform.position = transform.position + new Vector3 (-0.5f, 0) + Vector3.up * 0.3f;
                } else if (direction > 0) {
                        arrowObj.transform.position = transform.position + new Vector3 (0.5f, 0) + Vector3.up * 0.3f;;
                }
                arrowObj.Launch (direction, 8);
                // Each shot gets its own 3 second timer, after which the arrow is hidden and
                // returned to the pool.
                StartCoroutine (HTimer.Timing (3f, () => {
                        arrowObj.gameObject.SetActive (false);
                        arrowPool.RecycleObject (arrowObj);
                }));

        }

        #region 属性修改//

        protected override void UpdateParameter (List<MetaValue> values) {
                base.UpdateParameter (values);
                var mValue = values.Find ((v) => v.tag == "toggle_direction");

                var mSliderValue = values.Find ((v) => v.tag == "slider_count");
                if (mValue != null) {
                        // int.Parse throws if the stored value is not an integer.
                        launchDirection = int.Parse (mValue.value);
                }
                if (mSliderValue != null) {
                        interval = int.Parse (mSliderValue.value);
                }
        }

        #endregion

        public override void HoldOff () {
                base.HoldOff ();
                // Every 2 seconds: the attack animation starts, the inner timer is set up with 0.2
                // × interval and 0.2 (for example 0.6 and 0.2 when interval is 3), each of its
                // callbacks fires 0.5 seconds later, and the idle animation returns after 1
                // second.
                coroutine = StartCoroutine (HTimer.IntervalTiming (2f, () => {
                        skeletonAnimation.GotoAndPlayByFrame ("attack", 1);
                        StartCoroutine (HTimer.IntervalTiming (0.2f * interval, 0.2f, () => {
                                if (launchDirection == 0) {
                                        StartCoroutine (HTimer.Timing (0.5f, () => {
                                                Launch (-1);
                                                Launch (1);
                                        }));
                                } else {
                                        StartCoroutine (HTimer.Timing (0.5f, () => {
                                                Launch (launchDirection);
                                        }));
                                }
                        }));
                        StartCoroutine (HTimer.Timing (1f, () => {
                                skeletonAnimation.GotoAndPlayByFrame ("idle", 0);
                        }));

                }));
        }

        public override void HoldOn () {
                base.HoldOn ();
                // coroutine is null if HoldOff has never run.
                if (coroutine != null) {
                        StopCoroutine (coroutine);
                }

                // Guards against HoldOn arriving before Init has created the pool.
                if (arrowPool == null) {
                        return;
                }

                // Only pooled arrows that are not in use are destroyed before the pool is cleared.
                arrow1309[] arrows = arrowPool.GetAllUnuseObjects ();
                Debug.LogError ("清理+" + arrows.Length);
                for (int i = 0; i < arrows.Length; i++) {
                        GameObject.Destroy (arrows[i].gameObject);
                }
                arrowPool.ClearPool ();
        }

        public override void OnCreate () {
                base.OnCreate ();
        }

}
