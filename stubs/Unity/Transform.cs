// Stand-in for Unity's Transform and RectTransform: parent and children, local and world position,
// rotation and scale (the world values follow the parent).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        /// <summary>
        /// Children are kept only for the host; this stub offers no childCount, GetChild or Find,
        /// all of which Unity's Transform has.
        /// </summary>
        internal readonly List<Transform> enfants = new List<Transform>();
        private Transform parentT;
        private Vector3 positionLocale;
        private Quaternion rotationLocale = Quaternion.identity;
        private Vector3 echelleLocale = Vector3.one;

        #region Hiérarchie
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        public Transform root { get { return parentT == null ? this : parentT.root; } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 echelle = lossyScale;
            bool avant = go.activeInHierarchy;
            if (parentT != null) parentT.enfants.Remove(this);
            parentT = p;
            if (p != null) p.enfants.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 e = p == null ? Vector3.one : p.lossyScale;
                echelleLocale = new Vector3(Div(echelle.x, e.x), Div(echelle.y, e.y), Div(echelle.z, e.z));
            }
            Moteur.ChangementActivite(go, avant);
        }

        private static float Div(float a, float b) { return b == 0f ? a : a / b; }
        #endregion

        #region Position, rotation, échelle
        public Vector3 localPosition { get { return positionLocale; } set { positionLocale = value; } }

        public Vector3 position
        {
            get { return parentT == null ? positionLocale : parentT.TransformPoint(positionLocale); }
            set { positionLocale = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion localRotation { get { return rotationLocale; } set { rotationLocale = value; } }

        public Quaternion rotation
        {
            get { return parentT == null ? rotationLocale : parentT.rotation * rotationLocale; }
            set { rotationLocale = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 localScale { get { return echelleLocale; } set { echelleLocale = value; } }

        public Vector3 lossyScale { get { return parentT == null ? echelleLocale : Vector3.Scale(parentT.lossyScale, echelleLocale); } }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 e = lossyScale;
            return new Vector3(Div(local.x, e.x), Div(local.y, e.y), Div(local.z, e.z));
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) rotationLocale = rotationLocale * q;
            else rotation = q * rotation;
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        #endregion
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Only sizeDelta is kept and nothing is laid out; Unity's RectTransform also has anchors,
        /// pivot and rect.
        /// </summary>
        public Vector2 sizeDelta;
    }
}
