/*
 * A notice board that shows its configured text in a tips dialog while the player stands in its
 * trigger. The dialog closes when the player leaves. The text comes from the property panel
 * through UpdateParameter.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneItemNoticeBoard : SceneItemBase {

        public SceneItemCollider itemCollider;
        /// <summary>
        /// Starts empty. While it stays empty, entering the trigger shows nothing, but leaving
        /// still calls Shut.
        /// </summary>
        private string content = string.Empty;
        protected override void Init () {
                base.Init ();
                itemCollider.SetTriggerEnterEvent ((g) => {
                        if (content != string.Empty && g.CompareTag ("Player")) {
                                UITipsWindow.Instance.ShowDialog (content, false);
                        }
                });
                itemCollider.SetTriggerExitEvent ((g) => {
                        if (g.CompareTag ("Player")) {
                                UITipsWindow.Instance.Shut ();
                        }
                });
        }

        public override void HoldOff () {
                base.HoldOff ();
        }

        public override void HoldOn () {
                base.HoldOn ();
                // Shut is deferred by one frame through HTimer.FrameNext instead of being called
                // directly after base.HoldOn.
                StartCoroutine (HTimer.FrameNext (() => UITipsWindow.Instance.Shut ()));
        }
        #region 属性面板修改//

        protected override void UpdateParameter (List<MetaValue> values) {
                base.UpdateParameter (values);
                // Picks the entry tagged "input_noticeboard". If there is none, the previous
                // content is kept.
                var mValue = values.Find ((v1) => v1.tag == "input_noticeboard");
                if (mValue != null) {
                        content = mValue.value;
                }
        }

        #endregion
}
