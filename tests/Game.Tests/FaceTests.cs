/*
 * Checks which frame's UVs a CharacterFaceManager writes into a bare four-UV mesh after PlayFace
 * calls and timed Core steps. Each test boots the Unity runtime first. Frame slices one frame out
 * of a flat UV table. Step sets the global frame time for a single Core call, so the timing
 * assertions depend on Core reading Time.deltaTime.
 */
using System;
using System.Linq;
using Xunit;
using ZG;
using Mesh = ZG.Mesh;
using Vector2 = ZG.Vector2;

namespace Game.Tests;

[Collection("engine")]
public class FaceTests
{
    /// <summary>
    /// Each frame is four consecutive UVs, so frame 2 is entries 8 to 11. A frame past the end
    /// yields fewer than four points and fails the equality.
    /// </summary>
    private static Vector2[] Frame(Vector2[] uvList, int frame) => uvList.Skip(frame * 4).Take(4).ToArray();

    private static void Step(Action core, float seconds)
    {
        // Core advances face timers by this value, so a step of 0.25 s is one Core call that sees
        // 0.25 s pass.
        Time.deltaTime = seconds;
        core();
        // Restores the usual 60 fps frame time for whatever runs next in the shared engine.
        Time.deltaTime = 1f / 60f;
    }

    /// <summary>An NPC's faces as its owner builds them, with a looping default face of id 0.</summary>
    private static CharacterFaceManager NpcFaces(int type, Mesh mesh) => new(new BaseCharacterFace[]
    {
        new(0, 0, 0f, NPC_01_Data.NPC_NORMAL_FACE_UV_LIST, 0, new[] { 0.5f, 0.5f }, new[] { 0, 1 }),
        new NPCFlapFace(type), new NPCHitFace(type), new NPCDieFace(type),
    }, 0, mesh);

    [Fact]
    public void TheDefaultFaceGivesWayToAHitFaceForItsTimeThenComesBack()
    {
        Engine.BootUnity();
        // The manager writes the current face frame into this mesh, and every assertion reads it
        // back.
        var mesh = new Mesh { _uv = new Vector2[4] };
        var faces = NpcFaces(NPCData.NPC_30_TYPE, mesh);
        Vector2[] normal = NPC_01_Data.NPC_NORMAL_FACE_UV_LIST, hit = NPC_30_Data.NPC_HIT_FACE_UV_LIST;
        // Building the manager already shows frame 0 of the default face, before any Core call.
        Assert.Equal(Frame(normal, 0), mesh.uv);

        faces.PlayFace(CharacterFaceData.NPC_HIT_FACE_ID);
        Assert.Equal(Frame(hit, NPC_30_Data.NPC_HIT_FACE_ID), mesh.uv);
        Step(faces.Core, 0.25f);                                   // second step of 0.2 s
        Assert.Equal(Frame(hit, NPC_30_Data.NPC_HIT_FACE_SEQUENCE_ID[1]), mesh.uv);
        Step(faces.Core, 0.25f);                                   // 0.5 s >= 0.4 s: the hit face ends
        // The hit face has ended, but the mesh still shows its last frame until the next Core call
        // switches faces.
        Assert.Equal(Frame(hit, NPC_30_Data.NPC_HIT_FACE_SEQUENCE_ID[1]), mesh.uv);
        Step(faces.Core, 0.75f);                                   // default again, 0.75 s in: its second frame
        // The default face has two frames of 0.5 s each, so 0.75 s into it falls in the second
        // frame (0.5 ≤ 0.75 < 1.0).
        Assert.Equal(Frame(normal, 1), mesh.uv);
    }

    [Fact]
    public void APlayingFaceGivesWayOnlyToAnEqualOrHigherPriority()
    {
        Engine.BootUnity();
        var mesh = new Mesh { _uv = new Vector2[4] };
        var faces = NpcFaces(NPCData.NPC_70_TYPE, mesh);
        // Only the first frame of each face is compared, because no Core call runs in this test.
        Vector2[] flap = Frame(NPC_70_Data.NPC_FLAP_FACE_UV_LIST, 0), hit = Frame(NPC_70_Data.NPC_HIT_FACE_UV_LIST, 0),
            die = Frame(NPC_70_Data.NPC_DIE_FACE_UV_LIST, 0);

        faces.PlayFace(CharacterFaceData.NPC_FLAP_FACE_ID);
        Assert.Equal(flap, mesh.uv);
        faces.PlayFace(CharacterFaceData.NPC_HIT_FACE_ID);
        Assert.Equal(hit, mesh.uv);
        // Flap ranks below the playing hit face, so the mesh keeps the hit frame.
        faces.PlayFace(CharacterFaceData.NPC_FLAP_FACE_ID);
        Assert.Equal(hit, mesh.uv);
        faces.PlayFace(CharacterFaceData.NPC_DIE_FACE_ID);
        // Die outranks hit, so the hit request that follows it is ignored.
        faces.PlayFace(CharacterFaceData.NPC_HIT_FACE_ID);
        Assert.Equal(die, mesh.uv);

        // Assert.Throws needs the exact type, so these calls must throw System.Exception itself
        // and not a subclass.
        Assert.Throws<Exception>(() => faces.PlayFace(99));
        Assert.Throws<Exception>(() => new NPCHitFace(2));          // not an NPC type
    }
}
