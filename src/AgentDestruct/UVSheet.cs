/*
 * Maps frame numbers onto an 8 by 8 sprite sheet, with frames 1 to 64 running left to right along
 * each row, starting from the top row. GetCell writes one cell's corners into a four-entry array,
 * and Apply rewrites a mesh's first UV channel for a cell. SequenceRange turns a sequence number
 * into the first and last frame to play.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AgentDestruct
{

    public static class UVSheet
    {
        public const int Columns = 8;
        public const int Rows = 8;

        /// <summary>
        /// Apply reuses these buffers on every call, so rewriting UVs each frame allocates no new
        /// lists.
        /// </summary>
        private static readonly List<Vector3> scratchVerts = new List<Vector3>(4);
        private static readonly List<Vector2> scratchUvs = new List<Vector2>(4);

        public static void GetCell(int step, Vector2[] uvs4)
        {
            if (uvs4 == null || uvs4.Length < 4)
            {
                return;
            }

            // Steps outside 1..64 clamp to the nearest end. Step 10 gives index 9, which is column
            // 1 and row 1, so u = 0.125 and the top edge is v = 0.875.
            int index = Mathf.Clamp(step, 1, Columns * Rows) - 1;
            int column = index % Columns;
            int row = index / Columns;
            float width = 1f / Columns;
            float height = 1f / Rows;
            float u = column * width;
            float top = 1f - row * height;

            uvs4[3] = new Vector2(u, top);
            uvs4[1] = new Vector2(u + width, top);
            uvs4[2] = new Vector2(u, top - height);
            uvs4[0] = new Vector2(u + width, top - height);
        }

        public static void Apply(Mesh mesh, int step)
        {
            // Preserve Unity's generated corner assignments and replace the full cell in one write.
            if (mesh == null)
            {
                return;
            }

            int index = Mathf.Clamp(step, 1, Columns * Rows) - 1;
            float width = 1f / Columns;
            float height = 1f / Rows;
            float baseU = (index % Columns) * width;
            float baseV = 1f - (index / Columns) * height;

            mesh.GetVertices(scratchVerts);
            Vector3 center = mesh.bounds.center;

            scratchUvs.Clear();
            for (int i = 0; i < scratchVerts.Count; i++)
            {
                // Each vertex is assigned a corner by which side of the bounds centre it lies on.
                // A vertex right of centre gets the cell's left u, and one left of centre gets the
                // right u.
                bool isRight = scratchVerts[i].x >= center.x;
                bool isTop = scratchVerts[i].y >= center.y;
                scratchUvs.Add(new Vector2(isRight ? baseU : baseU + width, isTop ? baseV : baseV - height));
            }

            mesh.SetUVs(0, scratchUvs);
        }

        public static void SequenceRange(int chosenSequence, out int startStep, out int endStep)
        {
            // Sequences 1 through 7 select one row of eight frames. Sequence 8 runs from frame 56 through 64; anything else uses the first row.
            if (chosenSequence >= 1 && chosenSequence <= 7)
            {
                // Sequence 3 gives frames 17 through 24.
                startStep = (chosenSequence - 1) * Columns + 1;
                endStep = chosenSequence * Columns;
            }
            else if (chosenSequence == 8)
            {
                startStep = 56;
                endStep = Columns * Rows;
            }
            else
            {
                startStep = 1;
                endStep = Columns;
            }
        }
    }

}
