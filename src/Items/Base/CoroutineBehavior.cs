/*
 * Runs coroutines that survive the component being disabled. Each one is wrapped in an enumerator
 * that records whether it has finished. OnDisable stops every wrapper, and OnEnable restarts the
 * unfinished ones, which continue from their last yield because the same enumerator object is
 * resumed. Finished wrappers are pruned on enable and after each new start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Items.Base
{
    /// <summary>
    /// WARNING: Use only with code you have control over! Maybe not 100% safe :-)
    /// </summary>
    public class CoroutineBehavior : MonoBehaviour
    {
        private List<Wrapper> m_Coroutines = new List<Wrapper>();

        public virtual void OnEnable()
        {
            // Finished wrappers are removed first, so only unfinished ones are restarted.
            ClearOld();
            for (int i = 0; i < m_Coroutines.Count; i++)
            {
                if (m_Coroutines[i].IsAlive)
                {
                    StartCoroutine(m_Coroutines[i]);
                }
            }
        }

        public virtual void OnDisable()
        {
            for (int i = 0; i < m_Coroutines.Count; i++)
            {
                StopCoroutine(m_Coroutines[i]);
            }
        }

        private void ClearOld()
        {
            // Iterates backwards so that RemoveAt does not shift entries not yet visited.
            for (int i = m_Coroutines.Count - 1; i >= 0; i--)
            {
                if (!m_Coroutines[i].IsAlive)
                {
                    m_Coroutines.RemoveAt(i);
                }
            }
        }

        public void StartPausableCoroutine(IEnumerator aCoroutine)
        {
            Wrapper w = new Wrapper(aCoroutine);
            m_Coroutines.Add(w);
            StartCoroutine(w);
            // StartCoroutine runs the first step immediately, so a coroutine that ends without
            // yielding is already finished here and is pruned at once.
            ClearOld();
        }

        public void Clear()
        {
            // Replaces the list without stopping anything. Running coroutines keep going but are
            // no longer stopped on disable or restarted on enable.
            m_Coroutines = new List<Wrapper>();
        }

        private class Wrapper : IEnumerator
        {
            private IEnumerator m_Coroutine;
            public string Id;
            public Wrapper(IEnumerator aCoroutine)
            {
                Id = Guid.NewGuid().ToString();
                m_Coroutine = aCoroutine;
            }
            private bool m_Alive = true;
            public bool IsAlive { get { return m_Alive; } }
            public object Current
            {
                get { return m_Coroutine.Current; }
            }
            public bool MoveNext()
            {
                // Alive turns false once the wrapped enumerator reports no further step.
                m_Alive = m_Coroutine.MoveNext();
                return m_Alive;
            }
            public void Reset()
            {
                throw new NotSupportedException();
            }
        }

    }
}
