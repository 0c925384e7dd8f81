// Stand-in for the skinned-mesh stitching helper: puts a piece of gear on a character by parenting
// each of the gear's bones onto the character's bone of the same name.
using System.Collections.Generic;
using UnityEngine;

public static class Stitcher
{
    /// <summary>The bones of a rig by name.</summary>
    public class TransformCatalog
    {
        public enum RigType
        {
            Human
        }

        internal readonly Dictionary<string, Transform> m_Bones = new Dictionary<string, Transform>();

        public TransformCatalog(Transform root, RigType rigType)
        {
            if (root != null) Add(root);
        }

        private void Add(Transform bone)
        {
            if (!m_Bones.ContainsKey(bone.name)) m_Bones.Add(bone.name, bone);
            for (int i = 0; i < bone.childCount; i++) Add(bone.GetChild(i));
        }
    }

    /// <summary>Parents the gear under the character and each gear bone named like a rig bone onto that
    /// bone, at no offset; the moved bones then live, show and hide with the gear. Returns the gear.</summary>
    public static GameObject[] Stitch(GameObject gear, GameObject character, TransformCatalog catalog)
    {
        var gearBones = new List<Transform>();
        Collect(gear.transform, gearBones);
        gear.transform.SetParent(character.transform, false);
        var stitched = gear.AddComponent<StitchedBones>();
        foreach (Transform bone in gearBones)
        {
            if (!catalog.m_Bones.TryGetValue(bone.name, out Transform rigBone)) continue;
            bone.SetParent(rigBone, false);
            bone.localPosition = Vector3.zero;
            bone.localRotation = Quaternion.identity;
            stitched.m_Bones.Add(bone);
        }
        return new[] { gear };
    }

    private static void Collect(Transform parent, List<Transform> bones)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            bones.Add(child);
            Collect(child, bones);
        }
    }

    /// <summary>Ties the bones moved onto the rig to the gear they came from.</summary>
    internal class StitchedBones : MonoBehaviour
    {
        internal readonly List<Transform> m_Bones = new List<Transform>();

        private void OnEnable() => SetBonesActive(true);

        private void OnDisable() => SetBonesActive(false);

        private void OnDestroy()
        {
            foreach (Transform bone in m_Bones)
            {
                if (bone) Destroy(bone.gameObject);
            }
        }

        private void SetBonesActive(bool active)
        {
            foreach (Transform bone in m_Bones)
            {
                if (bone) bone.gameObject.SetActive(active);
            }
        }
    }
}
