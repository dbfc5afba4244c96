using UnityEngine;

namespace DigitalOpus.MB.Core
{
    //The types of objects that a combiner can combine.
    public enum MB_ObjsToCombineTypes
    {
        prefabOnly,
        sceneObjOnly,
        dontCare
    }

    public enum MB_OutputOptions
    {
        bakeIntoPrefab,
        bakeMeshsInPlace,
        bakeTextureAtlasesOnly,
        bakeIntoSceneObject
    }

    public enum MB_RenderType
    {
        /// <summary>
        /// Explicit numbers keep each renderer type's integer fixed even if the names are
        /// reordered.
        /// </summary>
        meshRenderer = 0,
        skinnedMeshRenderer = 1
    }

    /// <summary>
    /// Each level includes all lower ones, so a message is logged when its level is at or below the
    /// chosen one.
    /// </summary>
    public enum MB2_LogLevel
    {
        none = 0, /* Logs nothing */
        error = 1, /* Logs only errors */
        warn = 2, /* Logs errors and warnings */
        info = 3, /* Logs errors, warnings and info */
        debug = 4, /* Logs errors, warnings, info and debug */
        trace = 5, /* Extra verbose logging */
    }

    public enum MB2_ValidationLevel
    {
        none,
        quick,
        robust
    }

    public enum MB2_OutputOptions
    {
        bakeIntoSceneObject,
        bakeMeshAssetsInPlace,
        bakeIntoPrefab
    }

    public enum MB2_LightmapOptions
    {
        preserve_current_lightmapping,
        ignore_UV2,
        copy_UV2_unchanged,
        generate_new_UV2_layout,
        copy_UV2_unchanged_to_separate_rects
    };

    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures,
        MeshBakerTexturePacker,
        MeshBakerTexturePacker_Fast
    }
}
