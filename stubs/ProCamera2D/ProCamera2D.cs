// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D), a camera asset: ProCamera2D keeps its
// camera targets; ProCamera2DTransitionsFX draws no transition and raises the exit's Started
// event at once. Instance is the scene's component.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum UpdateType { LateUpdate }

    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance { get { return FindObjectOfType<ProCamera2D>(); } }
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public UpdateType UpdateType;

        /// <summary>
        /// The influences, duration and offset are ignored here. ProCamera2D weighs and offsets
        /// each target and eases it in over the duration.
        /// </summary>
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            CameraTarget t = new CameraTarget { TargetTransform = targetTransform };
            CameraTargets.Add(t);
            return t;
        }
        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);
        }
        public void RemoveAllCameraTargets(float duration = 0f) { CameraTargets.Clear(); }
    }

    public class ProCamera2DZoomToFitTargets : MonoBehaviour { }
    public class ProCamera2DNumericBoundaries : MonoBehaviour { }

    public class ProCamera2DTransitionsFX : MonoBehaviour
    {
        public static ProCamera2DTransitionsFX Instance { get { return FindObjectOfType<ProCamera2DTransitionsFX>(); } }
        public float DurationEnter = 0.5f;
        public float DurationExit = 0.5f;
        public Action OnTransitionExitStarted;

        public void TransitionEnter() { }
        public void TransitionExit() { if (OnTransitionExitStarted != null) OnTransitionExitStarted(); }
    }
}
