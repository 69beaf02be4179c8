/*
 * Holds the transition settings for an accordion group: whether items change instantly or tween,
 * and how long a tween takes. RequireComponent makes Unity add a vertical layout group, content
 * size fitter and toggle group.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group"),
     RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        };

        /// <summary>
        /// The private serialized fields stay editable in the inspector, and the properties give
        /// scripts plain read and write access.
        /// </summary>
        [SerializeField] private Transition m_Transition;
        public Transition transition { set { m_Transition = value; } get { return m_Transition; } }
        [SerializeField] private float m_TransitionDuration = 0.3f;
        public float transitionDuration { set { m_TransitionDuration = value; } get { return m_TransitionDuration; } }

    }
}
