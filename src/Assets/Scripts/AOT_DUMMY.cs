using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.PassageBoard;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Zestaw metod wymaganych przez auto-AOT compilator, aby prekompilować wymagane 
    /// operacje.
    /// Poniższe definicje emulują operacje, które chcemy, aby były prekompilowane w iOS.
    /// Pamiętać należy o utrzymywaniu tej klasy w dopasowaniu do aktualnej wersji kodu.
    /// </summary>
    public class AOT_DUMMY
    {
        // parametr ogólny, none-value type
        private void _unusedMethod()
        {
            // Never called; these generic uses exist so the ahead-of-time compiler emits the
            // concrete instantiations that iOS needs at runtime.
            var dictSet = new Dictionary<Int32Vector2, IBoardObjectSet>();
            var dictGo = new Dictionary<Int32Vector2, GameObject>();

            // class
            IEnumerable<KeyValuePair<Int32Vector2, IBoardObjectSet>> setPairs = null;
            // Reference-type value version of the Select instantiation.
            Func<KeyValuePair<Int32Vector2, IBoardObjectSet>, MatrixElement<IBoardObjectSet>> setSelector = null;
            setPairs.Select(setSelector);

            // MonoBehaviour
            IEnumerable<KeyValuePair<Int32Vector2, GameObject>> goPairs = null;
            // GameObject version, kept separate because each generic argument needs its own
            // instantiation.
            Func<KeyValuePair<Int32Vector2, GameObject>, MatrixElement<GameObject>> goSelector = null;
            goPairs.Select(goSelector);

            IEnumerable<RaycastHit2D> hitObjects = null;
            // Orders hits by squared distance from the origin, which avoids a square root.
            hitObjects.OrderBy(rch => (rch.point - Vector2.zero).sqrMagnitude);

            IOrderedEnumerable<RaycastHit2D> sortedHits = null;
            sortedHits.GetEnumerator();
        }

        // delegate
        private static Func<RaycastHit2D, float> are;
    }
}
