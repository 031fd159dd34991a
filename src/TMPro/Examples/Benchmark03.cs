/*
 * Benchmark that spawns NumberOfNPC yellow "@" labels at the world origin, all overlapping. It
 * uses TextMeshPro when SpawnType is 0 and legacy TextMesh otherwise, so the cost of the two
 * renderers can be compared.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;


        void Awake()
        {

        }

        void Start()
        {

            // Every object sits at the same position, so only the rendering cost differs between
            // the two modes.
            for (int i = 0; i < NumberOfNPC; i++)
            {

                if (SpawnType == 0) // TextMeshPro - Standard
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0f, 0, 0);

                    TextMeshPro text = go.AddComponent<TextMeshPro>();

                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;

                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else // Legacy
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0f, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();

                    // Legacy text needs the font's own material on its renderer to draw glyphs
                    // from that font's texture. This requires TheFont to be assigned.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;

                    textMesh.font = TheFont;

                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;

                    textMesh.color = new Color32(255, 255, 0, 255);

                    textMesh.text = "@";
                }
            }
        }
    }
}
