/// <summary>
/// 服务器列表中的一项: 地址与端口.
/// </summary>
public class ServerIpPort
{
	public string ip = string.Empty;
	public int port;
}
