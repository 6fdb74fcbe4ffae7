/*
 * Builds a Spine skin once at start by combining a fixed set of outfit parts with body, ear and
 * eye parts picked by roleChoicesType, then applies it to the skeleton. With None, no body, ear or
 * eye parts are added.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class XRoleChoices : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Must be set before Start runs, since the skin is built only once there; later changes do not
    /// rebuild it.
    /// </summary>
    public RoleChoicesType roleChoicesType = RoleChoicesType.None;
    public enum RoleChoicesType
    {
        /// <summary>
        /// 默认
        /// </summary>
        None = 0,
        White = 1,
        Black = 2
    }

    // Start is called before the first frame update
    void Start()
    {
        Skin customSkin = new Skin("custom-girl2");
        var skeleton = skeletonAnimation.Skeleton;
        var skeletonData = skeleton.Data;
        customSkin.AddSkin(skeletonData.FindSkin("hat/bucket-hat-orange"));
        customSkin.AddSkin(skeletonData.FindSkin("clothes/raincoat-orange"));
        customSkin.AddSkin(skeletonData.FindSkin("accessories/necklet-and-bell"));
        if(roleChoicesType== RoleChoicesType.White)
        {
            customSkin.AddSkin(skeletonData.FindSkin("body/white"));
            customSkin.AddSkin(skeletonData.FindSkin("earl/earl-white"));
            customSkin.AddSkin(skeletonData.FindSkin("eyes/eye-white"));
        }else if (roleChoicesType == RoleChoicesType.Black)
        {
            customSkin.AddSkin(skeletonData.FindSkin("body/black"));
            customSkin.AddSkin(skeletonData.FindSkin("earl/earl-black"));
            customSkin.AddSkin(skeletonData.FindSkin("eyes/eye-black"));
        }
        customSkin.AddSkin(skeletonData.FindSkin("mouth/mouth-smile"));
        customSkin.AddSkin(skeletonData.FindSkin("accessories/fish"));

        // SetSlotsToSetupPose follows SetSkin so every slot takes its attachment from the new
        // combined skin.
        skeleton.SetSkin(customSkin);
        skeleton.SetSlotsToSetupPose();
    }
}
