/*
 * Shows a signed number label that animates through an Animator trigger, coloured by whether the
 * value is positive or negative. Initiate arms it with a value, an optional position and a type,
 * and SetPosition can replace the position afterwards. StartAnimation then runs once: it moves the
 * object, invokes the callback that matches the type and fires the trigger. Inactivate disarms it
 * without animating.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{  
    public class ObjectSoarValueBehavior : MonoBehaviour
    {
        #region Constants

        private const string SoarAnimatorActiveParameterName = "SoarActive";

        #endregion

        #region Data Members

        private Animator _animator;
        /// <summary>
        /// True between Initiate and the next StartAnimation or Inactivate; while false
        /// StartAnimation returns at once, so each Initiate yields at most one animation.
        /// </summary>
        private bool _isActive;
        private ObjectSoarType _soarType;
        /// <summary>
        /// Null leaves the object at its current position when the animation starts.
        /// </summary>
        private Vector3? _position;

        #endregion

        #region Property Members

        public Text ValueText;
        public int Value { get; private set; }

        #endregion

        #region Unity Messages

        private void Awake()
        {
            // Requires an Animator on the same GameObject; StartAnimation sets its trigger.
            _animator = GetComponent<Animator>();
        }

        #endregion

        #region Public APIs

        public void StartAnimation(UnityAction positiveAction, UnityAction negativeAction)
        {
            if (!_isActive)
            {
                return;
            }
            
            if (_position != null)
            {
                gameObject.transform.position = (Vector3)_position;
            }

            if (positiveAction != null && _soarType == ObjectSoarType.Positive)
            {
                positiveAction();
            }

            if (negativeAction != null && _soarType == ObjectSoarType.Negative)
            {
                negativeAction();
            }

            // Skipped when the object is inactive in the hierarchy, yet the callback above has
            // already run and the label is still disarmed below.
            if (gameObject.activeInHierarchy)
            {
                _animator.SetTrigger(SoarAnimatorActiveParameterName);
            }

            _isActive = false;
        }

        public void Initiate(int value, Vector3? position, ObjectSoarType soarType)
        {
            Value = value;
            _position = position;

            _soarType = soarType;
            // The sign string carries its own trailing space, so value 5 with Negative renders as
            // "-  5" in red; any other type gets "+  5" in green.
            ValueText.text = string.Format("{0} {1}", 
                _soarType == ObjectSoarType.Negative ? "- " : "+ ",
                Value);
            ValueText.color = _soarType == ObjectSoarType.Negative ? Color.red : Color.green;

            _isActive = true;
        }

        public void Inactivate()
        {
            _isActive = false;
        }

        public void SetPosition(Vector3 position)
        {
            _position = position;
        }

        #endregion
    }
}
