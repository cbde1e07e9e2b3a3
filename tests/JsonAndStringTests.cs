/*
 * Covers Comm's JsonHelper and StringHelper. It parses a nested paged-list reply into
 * CalnoLinNewsData, expects null from malformed JSON and serializes a PageSetModel. It also
 * flattens a list into bracketed query parameters, picks a free numbered file name and strips
 * characters a file name cannot hold.
 */
using System.Collections.Generic;
using System.IO;
using Comm;
using Xunit;

public class JsonAndStringTests
{
    [Fact]
    public void DeserializeJsonToObject_ReadsVideoListReply()
    {
        // The first item lacks hmctamout and the second lacks hmcttitle and tags, so missing
        // fields must leave defaults rather than stop the parse.
        string json = "{\"Code\":1,\"Msg\":\"ok\",\"Data\":{\"PageIndex\":1,\"DataCount\":2,\"List\":["
            + "{\"hmctid\":\"a1\",\"hmcttitle\":\"first\",\"tags\":[\"t1\",\"t2\"]},{\"hmctid\":\"a2\",\"hmctamout\":5}]}}";

        CalnoLinNewsData data = JsonHelper.DeserializeJsonToObject<CalnoLinNewsData>(json);

        Assert.Equal(1, data.Code);
        Assert.Equal(2, data.Data.List.Count);
        Assert.Equal("first", data.Data.List[0].hmcttitle);
        Assert.Equal(new List<string> { "t1", "t2" }, data.Data.List[0].tags);
        Assert.Equal(5, data.Data.List[1].hmctamout);
    }

    [Fact]
    public void DeserializeJsonToObject_BadJsonGivesNull()
    {
        // Truncated JSON gives null rather than an exception; Program relies on that null.
        Assert.Null(JsonHelper.DeserializeJsonToObject<CalnoLinNewsData>("{\"Code\":"));
    }

    [Fact]
    public void ObjToJson_CarriesPageSetFields()
    {
        var page = new PageSetModel
        {
            PageIndex = 2,
            PageSize = 20,
            OrderBy = new List<OrderBy> { new OrderBy { Name = "hmctdate", OrderByType = 1 } },
            Where = new List<Where> { new Where { Name = "apid", Symbol = 0, Value = "3" } },
        };

        // Properties come out in declaration order. SKT, never set here, still appears as 0, so
        // default values are written too.
        Assert.Equal("{\"PageIndex\":2,\"PageSize\":20,\"OrderBy\":[{\"Name\":\"hmctdate\",\"OrderByType\":1}],"
            + "\"Where\":[{\"Name\":\"apid\",\"Symbol\":0,\"Value\":\"3\"}],\"SKT\":0}", JsonHelper.ObjToJson(page));
    }

    [Fact]
    public void FormatListArrToString_WritesEachItemsProperties()
    {
        var list = new List<OrderBy> { new OrderBy { Name = "a", OrderByType = 1 }, new OrderBy { Name = "b" } };

        // Each item becomes &OrderBy[index][Property]=value. OrderByType, left unset on item b, is
        // written as its default 0.
        Assert.Equal("&OrderBy[0][Name]=a&OrderBy[0][OrderByType]=1&OrderBy[1][Name]=b&OrderBy[1][OrderByType]=0",
            StringHelper.FormatListArrToString<OrderBy>(list));
        Assert.Equal("", StringHelper.FormatListArrToString<OrderBy>(new List<OrderBy>()));
        // Both an empty list and an argument that is not a list give an empty string.
        Assert.Equal("", StringHelper.FormatListArrToString<OrderBy>("not a list"));
    }

    [Fact]
    public void GetNewPathForDupes_SkipsExistingNames()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        try
        {
            // Only video(1).mp4 is created, yet the expected result for video.mp4 is video(2).mp4.
            // So a numbered name is expected even though the plain name is free.
            File.WriteAllText(Path.Combine(dir, "video(1).mp4"), "");

            Assert.Equal(Path.Combine(dir, "video(2).mp4"), StringHelper.GetNewPathForDupes(Path.Combine(dir, "video.mp4")));
        }
        finally
        {
            // The recursive delete in finally removes the temp folder even when an assertion
            // fails.
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void GetInvalidFileNameChars_DropsWhatAFileNameCannotHold()
    {
        // The '/' and the NUL character are removed, and the rest keeps its order.
        Assert.Equal("ab.mp4", StringHelper.GetInvalidFileNameChars("a/b\0.mp4"));
    }
}
