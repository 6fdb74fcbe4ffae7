/*
 * UGUI graphic that shows a mesh built elsewhere: it generates no geometry of its own and pushes
 * sharedMesh to the CanvasRenderer on every Update and on pre-render rebuilds.
 */
using UnityEngine;
using UnityEngine.UI;


namespace DragonBones
{
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        [HideInInspector]
        public Mesh sharedMesh;
        private Texture _texture;

        public override Texture mainTexture
        {
            get
            {
                // Falls back to the material's texture while no explicit texture has been set.
                return _texture == null ? material.mainTexture : _texture;
            }
        }
        public Texture texture
        {
            get
            {
                return _texture;
            }
            set
            {
                // Returning early on an unchanged value avoids marking the material dirty, which
                // would trigger a needless canvas rebuild.
                if (_texture == value)
                {
                    return;
                }

                _texture = value;
                SetMaterialDirty();
            }
        }
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Leaves the Graphic's generated vertices empty, since sharedMesh is what gets drawn.
            vh.Clear();
        }

        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);
            if (canvasRenderer.cull)
            {
                return;
            }
            if (update == CanvasUpdate.PreRender)
            {
                canvasRenderer.SetMesh(sharedMesh);
            }
        }

        private void Update()
        {
            canvasRenderer.SetMesh(sharedMesh);
        }
    }
}
