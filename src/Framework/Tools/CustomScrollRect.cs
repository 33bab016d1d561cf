/*
 * A scroll view meant to sit inside another scroll view. In Awake it finds the nearest ScrollRect
 * above its parent. After that, every drag phase it receives is also passed to that outer view, so
 * a single gesture can move both views.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Framework.Tools
{
    public class CustomScrollRect : ScrollRect
    {

        private ScrollRect parentScrollRect;

        protected override void Awake ( )
        {

            base.Awake ( );

            Transform parent = transform.parent;

            if ( null != parent )
            {

                // The search starts at the parent because GetComponentInParent also checks the
                // object it is called on, and from here it would return this view itself.
                this.parentScrollRect = parent.GetComponentInParent <ScrollRect> ( );

            }

        }

        public override void OnBeginDrag ( PointerEventData InEventData )
        {

            // The outer view, if there is one, receives each drag phase before this view does.
            if ( null != parentScrollRect )
            {
                parentScrollRect.OnBeginDrag ( InEventData );
            }

            base.OnBeginDrag ( InEventData );

        }

        public override void OnDrag ( PointerEventData InEventData )
        {

            if ( null != parentScrollRect )
            {
                parentScrollRect.OnDrag ( InEventData );
            }

            base.OnDrag ( InEventData );

        }

        public override void OnEndDrag ( PointerEventData InEventData )
        {

            if ( null != parentScrollRect )
            {
                parentScrollRect.OnEndDrag ( InEventData );
            }

            base.OnEndDrag ( InEventData );

        }

    }
}
