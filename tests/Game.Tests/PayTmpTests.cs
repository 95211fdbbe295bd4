using UnityEngine;
using Xunit;
public class PayTmpTests
{
    [Fact]
    public void Notice()
    {
        TestGame.Start();
        bool? got = null;
        NoticeUI.Show("是否立即购买", r => got = r, PayConfigManager.getPayConfig(9001), true);
        Host.RunFrames(1);
        Assert.Equal("是否立即购买", TestGame.Label("NoticePanel", "content"));
        Assert.Equal("500", TestGame.Label("NoticePanel", "priceLabel/label"));
        TestGame.Panel<NoticeUI>("NoticePanel").OnCancel();
        Assert.False(got.Value);
        NoticeUI.Show("x", r => got = r, PayConfigManager.getPayConfig(9021));
        Assert.Equal("2元", TestGame.Label("NoticePanel", "priceLabel/label"));
        TestGame.Panel<NoticeUI>("NoticePanel").OnOK();
        Assert.True(got.Value);
        Assert.False(TestGame.IsOpen("NoticePanel"));
    }
}
