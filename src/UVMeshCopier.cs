/*
 * Compares the skinned mesh of srcForUVs with this object's own mesh by bone name, changing
 * neither. It takes the first SkinnedMeshRenderer under each object, inactive children included.
 * It logs each source vertex weighted to leftEyeLId_lower_end. It then maps source bone indices to
 * the destination bones with the same names and runs every weight's four indices through that map.
 * Finally, it logs the source bone count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Matches the skinned mesh bones of a source object against this object's skinned mesh bones by name.
/// </summary>
public class UVMeshCopier : MonoBehaviour
{
    public GameObject srcForUVs;

    void Start()
    {
        // Either object having no SkinnedMeshRenderer throws here, because index 0 of an empty
        // array is read.
        var srcRenderer = srcForUVs.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0];
        var dstRenderer = GetComponentsInChildren<SkinnedMeshRenderer>(true)[0];

        // If the source has no such bone, FindIndex gives -1. No weight index equals -1, so
        // nothing is logged.
        var srcEyeIdx = System.Array.FindIndex(srcRenderer.bones, b => b.name == "leftEyeLId_lower_end");
        var dstEyeIdx = System.Array.FindIndex(dstRenderer.bones, b => b.name == "leftEyeLId_lower_end");

        var boneWeights = srcRenderer.sharedMesh.boneWeights;

        for (int i = 0; i < boneWeights.Length; i++)
        {
            var bw = boneWeights[i];
            if (bw.boneIndex0 == srcEyeIdx || bw.boneIndex1 == srcEyeIdx || bw.boneIndex2 == srcEyeIdx || bw.boneIndex3 == srcEyeIdx)
            {
                Debug.Log("Vertex refs bone that we can't remap.");
            }
        }

        // Entry i holds the destination index of source bone i, or -1 when no destination bone has
        // the same name. For example, with source bones [hip, spine] and destination bones [spine,
        // hip], the list is [1, 0].
        var srcIndexToDstIndex = new List<int>();
        for (int i = 0; i < srcRenderer.bones.Length; ++i)
        {
            var srcBoneName = srcRenderer.bones[i].name;
            var dstIndex = System.Array.FindIndex(dstRenderer.bones, b => b.name == srcBoneName);
            srcIndexToDstIndex.Add(dstIndex);
        }

        // Looks up each weight's destination bone but changes no weights; a bone with no match
        // (-1) is skipped.
        for (int i = 0; i<boneWeights.Length; i++)
        {
            var bw = boneWeights[i];
            
            var bwIndices = new[]
            {
                boneWeights[i].boneIndex0,
                boneWeights[i].boneIndex1,
                boneWeights[i].boneIndex2,
                boneWeights[i].boneIndex3,
            };

            for (int j = 0; j<4; ++j)
            {
                var remapSrcIndex = bwIndices[j];
                var remapDstIndex = srcIndexToDstIndex[remapSrcIndex];
                if (remapDstIndex < 0)
                    continue;
                var remapBoneName = dstRenderer.bones[remapDstIndex].name;
            }
        }

        Debug.Log(srcRenderer.bones.Length);
    }

    void Update()
    {
    
    }
}
