/*
 * Opens a TCP connection with a time limit. Connect starts an asynchronous connect and blocks the
 * calling thread on a reset event. The callback runs on another thread, records success or failure
 * in isConn and signals the event. Connect then returns isConn, either after that signal or after
 * the timeout.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Net.Sockets;
using Ionic.Zip;


public class TestSocket
{
	private Socket client = null;                       //连接服务器
	private ManualResetEvent timeoutObject;             //信息堵塞信号,在连接或接受信息时调用    
	private bool isConn;
	private string serverIP = "203.0.113.7";
	private int serverPort = 21871;
	

	public TestSocket(string address, int port)
	{
		serverIP = address;
		serverPort = port;
		this.client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		isConn = false;
		timeoutObject = new ManualResetEvent(false);                //构造信号
	}
	
	
	public bool Connect(int timeout)
	{
		client.BeginConnect(serverIP, serverPort, new AsyncCallback(CallBackMethod), client);
	
		// timeout is in milliseconds; when it expires the socket is closed and isConn is returned
		// as it stands.
		if (timeoutObject.WaitOne(timeout, false) == false)         //挂起当前线程，timeout时间 读取数据委托
		{
			client.Close();                                         //关闭连接
			UnityEngine.Debug.Log("Time Out!");                     //信息提示
		}
		
		UnityEngine.Debug.Log("Connect:" + isConn);                                           //信息提示
		
		return isConn;
	}
	 
	/// <summary>
	/// The finally block sets the event after both success and failure, so a waiting Connect wakes
	/// up either way.
	/// </summary>
	private void CallBackMethod(IAsyncResult asyncresult)          //无返回值，回调函数，连接完成后会自动调用本方法
	{
		try
		{
			client = asyncresult.AsyncState as Socket;
			if (client != null)
			{
				client.EndConnect(asyncresult);
				isConn = true;                                      //成功设为true
				UnityEngine.Debug.Log("CallBackMethod!");
			}           
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.Log(ex.ToString());
			isConn = false;                                 //失败设为flase
		}
		finally
		{
			timeoutObject.Set();                                //给信号量设置为有信号
		}
	}



	
}
