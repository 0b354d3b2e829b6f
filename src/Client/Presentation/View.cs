/*
 * Implements IView by turning the attached GameObject on for Show and off for Hide.
 */
using Aftermath.Client.Core.Presentation;

using UnityEngine;

namespace Aftermath.Client.Presentation
{
    public sealed class View : MonoBehaviour, IView
    {
        public View()
        {
        }

        void IView.Show()
        {
            this.gameObject.SetActive(true);
        }

        void IView.Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}
