/*
 * Ties a VectorLine's visibility to this object. Setup registers the transform and line with
 * VectorManager, keeps the returned RefInt index and draws the line once. OnDestroy unregisters
 * that index and destroys the line.
 */
using Vectrosity;
using UnityEngine;
[AddComponentMenu("Vectrosity/VisibilityControlAlways")]
public class VisibilityControlAlways : MonoBehaviour
{
    private RefInt m_objectNumber = null;
    private VectorLine m_vectorLine = null;
    private bool m_destroyed = false;

    public RefInt objectNumber
    {
        get { return m_objectNumber; }
    }

    public void Setup(VectorLine line)
    {
        VectorManager.VisibilitySetup(this.transform, line, out m_objectNumber);
        VectorManager.DrawArrayLine2(m_objectNumber.i);
        m_vectorLine = line;
    }

    private void OnDestroy()
    {
        if(m_destroyed)
        {
            return;
        }

        // The flag is set before teardown, so a repeat call returns early.
        m_destroyed = true;

        VectorManager.VisibilityRemove(m_objectNumber.i);
        VectorLine.Destroy(ref m_vectorLine);
    }
}
