/*
 * Draws a line from this object to the connected body of each ConfigurableJoint on it. Start makes
 * one line per joint from the blueprint. Update moves each line's end points every frame and drops
 * any pair whose joint, connected body or line has gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinesToBodies : MonoBehaviour
{
    public LineRenderer mLineBlueprint;
    List<LineInfo> mLines;

    void Start()
    {
        ConfigurableJoint[] configurableJoints = GetComponents<ConfigurableJoint>();

        mLines = new List<LineInfo>();

        for (int i = 0; i < configurableJoints.Length; i++)
        {
            // Lines are made under the parent, not under this object. The blueprint needs at least
            // two positions, because indices 0 and 1 are set later.
            mLines.Add(new LineInfo(configurableJoints[i], Instantiate(mLineBlueprint, transform.parent)));
        }
    }

    void UpdateLines()
    {
        // Walks backwards so that RemoveAt doesn't shift entries that haven't been visited yet.
        for (int i = mLines.Count - 1; i >= 0; i--)
        {
            if (!mLines[i].UpdateLine(transform.position))
            {
                mLines.RemoveAt(i);
            }
        }
    }

    private void Update()
    {
        UpdateLines();
    }

    private void OnDestroy()
    {
        if (mLines == null)
        {
            return;
        }
        for (int i = 0; i < mLines.Count; i++)
        {
            mLines[i].KillLine();
        }
        mLines.Clear();
    }

    /// <summary>
    /// Private class to store line and joint to keep track if they need to be removed.
    /// </summary>
    class LineInfo
    {
        public ConfigurableJoint mJoint;
        public LineRenderer mLine;

        public LineInfo(ConfigurableJoint cj, LineRenderer line)
        {
            mJoint = cj;
            mLine = line;
        }

        public bool UpdateLine(Vector3 start)
        {
            // Unity's null comparison is also true for destroyed objects, so a destroyed or broken
            // joint ends its line here.
            if (this.mJoint == null || this.mJoint.connectedBody == null || this.mLine == null)
            {
                // Destroys the line object before the caller drops this entry from the list.
                KillLine();
                return false;
            }
            this.mLine.SetPosition(0, start);
            this.mLine.SetPosition(1, this.mJoint.connectedBody.transform.position);
            return true;
        }

        public void KillLine()
        {
            if (this.mLine != null)
            {
                GameObject.Destroy(this.mLine.gameObject);
            }
        }
    }
}
