using System;
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    /// <summary>Random whole numbers from min to max, both included. Without repeat they come from a pool, each once
    /// until the pool is empty.</summary>
    public class Randomizer
    {
        public readonly RandomRule randomRule;

        public Randomizer(int min, int max, bool repeat = false) { randomRule = new RandomRule(min, max, repeat); }

        /// <summary>An index into the array.</summary>
        public Randomizer(Array array, bool repeat) : this(0, array.Length - 1, repeat) { }

        /// <summary>An empty pool is refilled first, unless autoReset is false: then the caller resets it.</summary>
        public int getRandom(bool autoReset = true) => randomRule.Next(autoReset);
    }

    public class RandomRule
    {
        readonly int min, max;
        readonly bool repeat;
        readonly List<int> pool = new List<int>();

        internal RandomRule(int min, int max, bool repeat)
        {
            this.min = min;
            this.max = max;
            this.repeat = repeat;
            Reset();
        }

        public bool hasNumbersLeft() => repeat || pool.Count > 0;

        public void Reset()
        {
            pool.Clear();
            for (int i = min; i <= max; i++) pool.Add(i);
        }

        internal int Next(bool autoReset)
        {
            if (repeat) return UnityEngine.Random.Range(min, max + 1);
            if (pool.Count == 0)
            {
                if (!autoReset) throw new InvalidOperationException("no numbers left: call randomRule.Reset()");
                Reset();
            }
            int i = UnityEngine.Random.Range(0, pool.Count), value = pool[i];
            pool.RemoveAt(i);
            return value;
        }
    }
}
