// Stand-in for Unity's rendering components: they keep state only (nothing is drawn).
// Cameras map screen to world with a fixed simple projection: a perspective camera at the
// transform, looking along its forward axis, with fieldOfView as the vertical angle and the
// 1280 x 720 screen's aspect; screen (0, 0) is the bottom-left corner.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        // A copy made by Instantiate has its own material, as each renderer's material is its own.
        internal override void ResetEngineState()
        {
            base.ResetEngineState();
            if (material != null) material = material.Copy();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];
        internal float startWidth = 1f;
        internal float endWidth = 1f;
        internal Color startColor = Color.white;
        internal Color endColor = Color.white;

        public bool useWorldSpace = true;
        public bool castShadows = true;
        public bool receiveShadows = true;

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, Math.Max(0, count));
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        internal override void ResetEngineState()
        {
            base.ResetEngineState();
            positions = (Vector3[])positions.Clone();
        }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1f;
        public float endWidth = 1f;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }

    /// <summary>Legacy particle emitter: keeps whether it emits.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        /// <summary>The ray from the camera's position through a screen point (pixels, z ignored).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float halfHeight = (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            float x = (2f * position.x / Screen.width - 1f) * halfWidth;
            float y = (2f * position.y / Screen.height - 1f) * halfHeight;
            Transform t = transform;
            return new Ray(t.position, t.rotation * new Vector3(x, y, 1f));
        }
    }
}
