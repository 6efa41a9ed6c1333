/*
 * Tests TMX tile lookup by grid position and the conversion between terrain corner strings and
 * tileset sprite ids.
 */
using Xunit;

public class TmxTests : World {
    [Theory]
    [InlineData(0, 0, 1)]
    [InlineData(2, 1, 6)]
    [InlineData(-1, 0, 0)]
    [InlineData(3, 0, 0)]
    [InlineData(0, 2, 0)]
    [InlineData(0, -1, 0)]
    public void Layer_getId_reads_row_by_row_and_is_empty_outside(int x, int y, int id) {
        // The id is read at y * width + x: (2,1) gives index 5, which holds 6, and any point off
        // the 3 by 2 grid gives 0.
        var layer = new TMX.Layer { width = 3, height = 2, data = new TMX.Data { ids = new[] { 1, 2, 3, 4, 5, 6 } } };
        Assert.Equal(id, layer.getId(x, y));
    }

    [Fact]
    public void terrain_corners_encode_to_one_based_sprite_ids_and_decode_to_the_last_corner() {
        int terrain(string corners) => new TMX.Tile { terrain = corners }.terrainId;
        // The four corners become the decimal digits 1234.
        Assert.Equal(1234, terrain("1,2,3,4"));
        var set = new TilesetSprite { terranIds = new[] { terrain("1,2,3,4"), terrain("0,1,0,1"), 2223 } };
        // encode returns the one-based position of the matching id, so 101 is at position 2 and
        // the absent 4321 gives 0.
        Assert.Equal(2, set.encode(0, 1, 0, 1));
        Assert.Equal(0, set.encode(4, 3, 2, 1));
        // decode takes the last digit of the id at that position: 1234 gives 4 and 2223 gives 3,
        // while position 4 is out of range and gives -1.
        Assert.Equal(4, set.decode(1));
        Assert.Equal(3, set.decode(3));
        Assert.Equal(-1, set.decode(4));
    }
}
