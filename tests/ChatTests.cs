/*
 * Decodes a chat message's JSON with MiniJSON into a ChatMessageVo; keys present fill fields,
 * absent ones keep defaults.
 */
using System.Collections;
using Xunit;

public class ChatTests
{
	[Fact]
	public void ChatMessageReadsTheServersJsonAndKeepsDefaultsForMissingKeys()
	{
		Hashtable data = MiniJSON.MiniJSON.jsonDecode(
			"{\"messageId\":9000000001,\"userId\":42,\"teamName\":\"Owls\",\"messageType\":2,\"content\":\"hi\",\"vipLevel\":3}") as Hashtable;
		ChatMessageVo vo = new ChatMessageVo();
		vo.assignVo(data);
		// 9000000001 is beyond int's range, so it must come through as a long.
		Assert.Equal(9000000001L, vo.messageId);
		Assert.Equal(42L, vo.userId);
		Assert.Equal("Owls", vo.teamName);
		Assert.Equal("hi", vo.content);
		Assert.Equal(3, vo.vipLevel);
		Assert.Equal(0, vo.clubRole);
		Assert.Null(vo.createdDate);
	}
}
