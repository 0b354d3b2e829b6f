/*
 * Steps through a list of localization keys with next and previous buttons, and shows the selected
 * key through the label localizer. Only button clicks raise OnSelectedOptionChanged. Setting
 * SelectedOption or TumblerOptions from code redraws the label without raising the event. In
 * circular mode, stepping past either end wraps around; otherwise the index is clamped.
 */
namespace Aftermath.Client.Views.UI
{
    using Aftermath.Client.Views.UI.Components.Localization;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    /// <summary>
    /// Компонент для работы с элементом интерфейса типа "барабан" c последовательным выбором одного пункта из заранее заданного списка.
    /// </summary>
    public class SimpleTumbler : MonoBehaviour
    {
        #region fields

        public UnityEvent OnSelectedOptionChanged = new UnityEvent();

        #region links on View

        [SerializeField]
        private DynamicTextLocalizer _tumblerLabel;
        [SerializeField]
        private Button _nextButton;
        [SerializeField]
        private Button _previousButton;

        #endregion

        [SerializeField]
        private bool _isCircular;

        private List<string> _tumblerOptions;
        private int _selectedOption;

        #endregion

        #region properties

        /// <summary>
        /// Список имен из которых компонент генерирует пункты меню.
        /// </summary>
        public List<string> TumblerOptions
        {
            get
            {
                return _tumblerOptions;
            }
            set
            {
                // A different list reference redraws; a selected index past the new list's end
                // is moved to its last option.
                if (_tumblerOptions != value)
                {
                    _tumblerOptions = value;
                    if (value != null && value.Count > 0 && _selectedOption >= value.Count)
                    {
                        _selectedOption = value.Count - 1;
                    }
                    DrawSelected();
                }
            }
        }

        /// <summary>
        /// Выбранное значение.
        /// </summary>
        public int SelectedOption
        {
            get
            {
                return _selectedOption;
            }
            set
            {
                // Only a changed index triggers a redraw. The value is not range-checked here, so
                // callers keep it within the current options.
                if (_selectedOption != value)
                {
                    _selectedOption = value;
                    DrawSelected();
                }
            }
        }
        #endregion

        #region MonoBehaviour callbacks

        /// <summary>
        /// Listeners are added once, in Awake. Either button may be left unassigned.
        /// </summary>
        private void Awake()
        {
            if (_nextButton != null)
            {
                _nextButton.onClick.AddListener(OnNextButtonClick);
            }
            
            if (_previousButton != null)
            {
                _previousButton.onClick.AddListener(OnPreviuosButtonCall);
            }
        }

        #endregion MonoBehaviour callbacks

        #region event handlers

        private void OnNextButtonClick()
        {
            _selectedOption++;

            // Circular mode wraps with modulo: with 4 options, index 3 steps to 4 and becomes 0.
            // Otherwise the index stops at the last option.
            _selectedOption = _isCircular ? _selectedOption % TumblerOptions.Count : Mathf.Clamp(_selectedOption, 0, TumblerOptions.Count - 1);
            DrawSelected();
            OnSelectedOptionChanged.Invoke();
        }

        private void OnPreviuosButtonCall()
        {
            _selectedOption--;

            if (_isCircular)
            {
                // When wrapping backwards only the negative case needs handling: with 4 options,
                // index 0 steps to -1 and becomes 3.
                if (_selectedOption < 0)
                {
                    _selectedOption = TumblerOptions.Count - 1;
                }   
            }
            else
            {
                _selectedOption = Mathf.Clamp(_selectedOption, 0, TumblerOptions.Count);
            }

            DrawSelected();
            OnSelectedOptionChanged.Invoke();
        }

        #endregion

        /// <summary>
        /// Redrawing on enable makes the label match a selection that was set while the object was
        /// inactive.
        /// </summary>
        private void OnEnable()
        {
            DrawSelected();
        }

        private void DrawSelected()
        {
            // A null list leaves the label unchanged. Otherwise the label key is the option string
            // at the selected index.
            if (TumblerOptions != null)
            {
                _tumblerLabel.Key = TumblerOptions[SelectedOption];
            }
        }
    }
}
