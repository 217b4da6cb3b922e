/*
 * Moves a presentation item under the serialized parent transform so it is displayed there.
 */
using UnityEngine;

namespace HitMasters3D.Presenter
{
    public class SelectedItemPresentation : MonoBehaviour
    {
        [SerializeField] private RectTransform objParent;

        public void SetItem(PresentationItemPresenter item)
        {
            item.transform.parent = objParent;
        }
    }
}
