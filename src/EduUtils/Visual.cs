/*
 * Shows game objects one at a time and indexes groups of them. ObjectSequence keeps an index and
 * activates only the child at that index, first in Awake and again on each setCurrentChildIndex
 * call, and raises CurrentChildChanged only when the index actually changes.
 * MultiDimensionalSpriteArray, GridRep and GridRow are serializable wrappers that pass each index
 * straight to their arrays. ParticleSystemCleaner waits duration seconds after Start, calls the
 * base class's Done, then destroys its object.
 */
using System;
using System.Linq;
using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>Shows one of its children at a time.</summary>
    public class ObjectSequence : MonoBehaviour
    {
        public delegate void CurrentChildDelegate(ObjectSequence sequence, uint index);
        public event CurrentChildDelegate CurrentChildChanged;

        /// <summary>The children in order; left empty, the transform's children.</summary>
        public GameObject[] children;
        [HideInInspector] public int currentChildIndex;

        public int CurrentChildIndex => currentChildIndex;
        public GameObject CurrentChild => children[currentChildIndex];

        void Awake()
        {
            // The list is filled here, before the first Show, so a sequence left empty in the
            // inspector switches its transform's direct children; grandchildren are not included.
            if (children == null || children.Length == 0)
                children = transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
            Show();
        }

        public void setCurrentChildIndex(int index)
        {
            // Show runs even when the index is unchanged, so active states set elsewhere are put
            // back, but listeners hear only of a real change.
            bool changed = index != currentChildIndex;
            currentChildIndex = index;
            Show();
            if (changed) CurrentChildChanged?.Invoke(this, (uint)index);
        }

        void Show()
        {
            // An index outside the array matches no child, so every child is hidden.
            for (int i = 0; i < children.Length; i++) children[i].SetActive(i == currentChildIndex);
        }
    }

    /// <summary>A row of sequences, such as the digits of a number.</summary>
    [Serializable]
    public class MultiDimensionalSpriteArray
    {
        public ObjectSequence[] elements;
        public ObjectSequence this[int index] => elements[index];
        public int Length => elements.Length;
    }

    /// <summary>Rows of cells.</summary>
    [Serializable]
    public class GridRep
    {
        public GridRow[] cells;
        public int rows => cells.Length;
        public int cols => cells[0].Length;
        public int Length => cells.Length;
        public GridRow this[int row] => cells[row];
    }

    [Serializable]
    public class GridRow
    {
        public GameObject[] elements;
        public GameObject this[int col] => elements[col];
        public int Length => elements.Length;
    }

    /// <summary>An effect that plays for its duration, tells ParticleSystemDone, then removes itself.</summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        public float duration = 1;

        void Start() => Invoke(nameof(Clean), duration);

        void Clean()
        {
            // Done is called while the object still exists, since Destroy removes it at the end of
            // the frame.
            Done();
            Destroy(gameObject);
        }
    }
}
