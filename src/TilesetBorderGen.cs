/*
 * Context-menu tool that pads each w×h tile into a (w+2)×(h+2) cell of a new texture, copying the
 * tile's edge rows, edge columns and corner pixels into a 1-pixel border, then saves the result as
 * a PNG in the project's data folder. For example, 16×16 tiles on a 128×64 sheet give tilesW 8,
 * tilesH 4 and a 144×72 output.
 */
using UnityEngine;
using System.IO;

public class TilesetBorderGen : MonoBehaviour {

    public Texture2D tileset;
    public int w = 16, h = 16;

    int tilesW, tilesH;

    Texture2D text;

    [ContextMenu("Gen tilesetBorder.png")]
    void gen() {
        tilesW = tileset.width / w;
        tilesH = tileset.height / h;

        text = new Texture2D((w + 2) * tilesW, (h + 2) * tilesH, tileset.format, false);

        for(int i = 0; i < tilesW; i++) {
            for(int j = 0; j < tilesH; j++) {
                // Tile (i,j) starts at (i*w, j*h) in the source and its interior at (1+i*(w+2),
                // 1+j*(h+2)); with w=16, tile (1,0) lands at x=19. The eight calls below fill the
                // bottom, top, left and right borders, then the four corners.
                copy(i * w, j * h, w, h, 1 + i * (w + 2), 1 + j * (h + 2));
                copy(i * w, j * h, w, 1, 1 + i * (w + 2), j * (h + 2));
                copy(i * w, j * h + (h - 1), w, 1, 1 + i * (w + 2), j * (h + 2) + (h + 1));
                copy(i * w, j * h, 1, h, 0 + i * (w + 2), 1 + j * (h + 2));
                copy(i * w + (w - 1), j * h, 1, h, 0 + i * (w + 2) + (w + 1), 1 + j * (h + 2));
                copy(i * w, j * h, 1, 1, 0 + i * (w + 2), j * (h + 2));
                copy(i * w + (w - 1), j * h, 1, 1, 0 + i * (w + 2) + (w + 1), j * (h + 2));
                copy(i * w, j * h + (h - 1), 1, 1, 0 + i * (w + 2), j * (h + 2) + (h + 1));
                copy(i * w + (w - 1), j * h + (h - 1), 1, 1, 0 + i * (w + 2) + (w + 1), j * (h + 2) + (h + 1));
            }

        }

        File.WriteAllBytes(Application.dataPath + "/tilesetBorder.png", text.EncodeToPNG());
    }

    void copy(int x, int y, int w, int h, int x2, int y2) {
        // CopyTexture copies raw texels between textures, which is why the output is created with
        // tileset.format.
        Graphics.CopyTexture(tileset, 0, 0, x, y, w, h, text, 0, 0, x2, y2);
    }

    [ContextMenu("Save screen.png")]
    void screen() {
        // Saves the current game view to screen.png in the same folder.
        Application.CaptureScreenshot(Application.dataPath + "/screen.png");
    }
}
