/*
 * Tests GlobalVars.InitUV, which picks a UV mode from the inner mesh of the remote player HP bar
 * prefab. In mode 2 it also reorders the static UV tables in place. The first test uses the prefab
 * as shipped and expects mode 1 with unchanged tables and no leftover scene root. The second test
 * swaps in a probe mesh and runs InitUV twice. Its finally restores the mesh, the table contents
 * and UV_MOD, because all of them are shared by later tests.
 */
using System;
using System.Linq;
using Xunit;
using ZG;
using GameObject = ZG.GameObject;
using Mesh = ZG.Mesh;
using Vector2 = ZG.Vector2;

namespace Game.Tests;

[Collection("engine")]
public class GlobalVarsTests
{
    [Fact]
    public void InitUVReadsTheHPBarQuadAsMode1AndLeavesTheFaceTablesAsTheyAre()
    {
        Engine.BootUnity();
        // Resetting to 0 makes InitUV detect the mode again instead of keeping a value from
        // earlier.
        GlobalVars.UV_MOD = 0;
        // Cloned, because InitUV would change the same array instance in place, and comparing it
        // with itself proves nothing.
        Vector2[] before = (Vector2[])NPC_40_Data.NPC_HIT_FACE_UV_LIST.Clone();
        int roots = UnityRuntime.Instance.Roots.Count();

        GlobalVars.InitUV();

        Assert.Equal(GlobalVars.UV_MOD_1, GlobalVars.UV_MOD);
        Assert.Equal(before, NPC_40_Data.NPC_HIT_FACE_UV_LIST);
        // The root count before and after must match, so the prefab instance InitUV used for
        // probing is removed.
        Assert.Equal(roots, UnityRuntime.Instance.Roots.Count());   // the probe instance is gone
    }

    [Fact]
    public void InMode2EveryQuadIsReorderedOnceEvenWhenInitUVRunsAgain()
    {
        Engine.BootUnity();
        var prefab = (GameObject)Resources.Load("Player/RemotePlayerHPBar", typeof(GameObject));
        var filter = (MeshFilter)prefab.transform.Find("RemotePlayerHPBarInner").GetComponent(typeof(MeshFilter));
        Mesh quad = filter.sharedMesh;
        // Collects the actual array objects of every public static Vector2[] field, inherited ones
        // included, so the restore below can write back into them.
        Vector2[][] tables = new[] { typeof(InLevelUIData), typeof(NPC_01_Data), typeof(NPC_10_Data), typeof(NPC_20_Data),
                typeof(NPC_30_Data), typeof(NPC_40_Data), typeof(NPC_50_Data), typeof(NPC_60_Data), typeof(NPC_70_Data) }
            .SelectMany(t => t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy)).Where(f => f.FieldType == typeof(Vector2[])).Select(f => (Vector2[])f.GetValue(null)).ToArray();
        Vector2[][] saved = tables.Select(t => (Vector2[])t.Clone()).ToArray();
        // The die table as it was before InitUV. Its eight UVs are two four-UV frames.
        Vector2[] d = saved[Array.IndexOf(tables, NPC_01_Data.NPC_DIE_FACE_UV_LIST)];
        try
        {
            // A quad whose third UV lies on the right, as in the mode-2 vertex order.
            Mesh probe = quad.Clone();
            // The third UV, (1,0), lies on the right, which is what selects mode 2.
            probe.uv = new[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1) };
            filter.sharedMesh = probe;
            GlobalVars.UV_MOD = 0;

            GlobalVars.InitUV();
            GlobalVars.InitUV();

            Assert.Equal(GlobalVars.UV_MOD_2, GlobalVars.UV_MOD);
            // Each quad becomes old 0,3,1,2. A second reordering would give 0,2,3,1, so this
            // result shows the second InitUV left the tables alone.
            Assert.Equal(new[] { d[0], d[3], d[1], d[2], d[4], d[7], d[5], d[6] }, NPC_01_Data.NPC_DIE_FACE_UV_LIST);
        }
        finally
        {
            filter.sharedMesh = quad;
            // CopyTo writes into the existing arrays, which the static fields still reference.
            // Assigning new arrays would not restore those fields.
            for (int i = 0; i < tables.Length; i++) saved[i].CopyTo(tables[i], 0);
            GlobalVars.UV_MOD = 0;
        }
    }
}
