using System.Collections.Generic;
using UnityEngine;

public static class SizeLibrary
{
    public static List<SizeAsset> Sizes => _sizes;
    static List<SizeAsset> _sizes = new List<SizeAsset>();

    /// <summary>
    /// Sizes are view scales: a 16 px sprite at 100 px per unit times 6 is about one unit. Blob
    /// sizes set the particle size. Call once, because repeat calls append duplicates.
    /// </summary>
    public static void RegisterSizes()
    {
        var HUMAN = new SizeBuilder("human_size")
        .SetAdultSize(6)
        .SetChildSize(3)
        .Build();
        _sizes.Add(HUMAN);

        var BLOB = new SizeBuilder("blob_size")
        .SetAdultSize(1)
        .SetChildSize(1)
        .Build();
        _sizes.Add(BLOB);

        var BLOBMEGA = new SizeBuilder("blobmega_size")
        .SetAdultSize(18)
        .SetChildSize(18)
        .Build();
        _sizes.Add(BLOBMEGA);

        var BLOBZILLA = new SizeBuilder("blobzilla_size")
        .SetAdultSize(40)
        .SetChildSize(40)
        .Build();
        _sizes.Add(BLOBZILLA);
    }
}
