// Stand-in for Unity's Transform and RectTransform: parent/child hierarchy in sibling order,
// local and world position, rotation and scale, Rotate/RotateAround/LookAt, euler angles in
// Unity's order. A RectTransform on a screen-space overlay canvas has its position in pixels.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                EngineHost.RemoveRoot(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                gameObject.isAsset = newParent.gameObject.isAsset;
            }
            else
            {
                EngineHost.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive)
            {
                EngineHost.ActiveChanged(gameObject, isActive);
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null)
                {
                    return localScl;
                }
                return Vector3.Scale(parentTransform.lossyScale, localScl);
            }
        }

        public virtual Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return localPos;
                }
                return parentTransform.TransformPoint(localPos);
            }
            set
            {
                localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                if (parentTransform == null)
                {
                    return localRot;
                }
                return parentTransform.rotation * localRot;
            }
            set
            {
                localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRot = localRot * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z), Space.Self);
        }

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            Rotate(new Vector3(x, y, z), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRot = localRot * Quaternion.AngleAxis(angle, axis);
            }
            else
            {
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    // A UI transform. Its rectangle comes from sizeDelta and the anchors within the parent's
    // rectangle; anchoredPosition is the pivot's offset from the anchors' reference point.
    public class RectTransform : Transform
    {
        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set
            {
                Vector2 keep = anchoredPosition;
                anchorMinValue = value;
                anchoredPosition = keep;
            }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set
            {
                Vector2 keep = anchoredPosition;
                anchorMaxValue = value;
                anchoredPosition = keep;
            }
        }

        private Vector2 ParentSize
        {
            get
            {
                if (parentTransform is RectTransform p)
                {
                    return p.rect.size;
                }
                return new Vector2(Screen.width, Screen.height);
            }
        }

        private Vector2 ParentPivot
        {
            get { return parentTransform is RectTransform p ? p.pivot : Vector2.zero; }
        }

        private Vector2 AnchorOffset
        {
            get
            {
                Vector2 size = ParentSize;
                Vector2 reference = new Vector2(
                    Mathf.Lerp(anchorMinValue.x, anchorMaxValue.x, pivot.x),
                    Mathf.Lerp(anchorMinValue.y, anchorMaxValue.y, pivot.y));
                Vector2 pp = ParentPivot;
                return new Vector2((reference.x - pp.x) * size.x, (reference.y - pp.y) * size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 offset = AnchorOffset;
                return new Vector2(localPos.x - offset.x, localPos.y - offset.y);
            }
            set
            {
                Vector2 offset = AnchorOffset;
                localPos = new Vector3(value.x + offset.x, value.y + offset.y, localPos.z);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = ParentSize;
                float w = sizeDelta.x + (anchorMaxValue.x - anchorMinValue.x) * size.x;
                float h = sizeDelta.y + (anchorMaxValue.y - anchorMinValue.y) * size.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
