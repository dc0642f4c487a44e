using System;
using System.Collections;
using System.Net.Http;

/// <summary>
/// One HTTP GET. The answer reaches the callback on the main thread (through TcpManager.onTimer)
/// as an ActionEvent: type OK (1) with the body text as parameter, or ERROR (0) with an
/// HttpConnectException.
/// </summary>
public class HttpConnect
{
	public static int TIMEOUT = 15000;

	private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

	private string url;

	public HttpConnect(string url)
	{
		this.url = url;
	}

	/// <summary>
	/// A coroutine that starts the request; the callback comes later from TcpManager.onTimer.
	/// </summary>
	public IEnumerator connect(Action<ActionEvent> callBack, string action)
	{
		System.Threading.Tasks.Task.Run(() => get(callBack, action));
		yield break;
	}

	private async System.Threading.Tasks.Task get(Action<ActionEvent> callBack, string action)
	{
		ActionEvent actionEvent;
		try
		{
			using (var cancel = new System.Threading.CancellationTokenSource(TIMEOUT))
			{
				HttpResponseMessage response = await client.GetAsync(url, cancel.Token);
				string text = await response.Content.ReadAsStringAsync();
				if (response.IsSuccessStatusCode)
				{
					actionEvent = new ActionEvent(this, ActionEvent.OK, action, text);
				}
				else
				{
					actionEvent = new ActionEvent(this, ActionEvent.ERROR, action, new HttpConnectException("http " + (int)response.StatusCode + " " + url, HttpConnectException.INNER_EXCEPTION));
				}
			}
		}
		catch (OperationCanceledException e)
		{
			actionEvent = new ActionEvent(this, ActionEvent.ERROR, action, new HttpConnectException("timeout " + url, HttpConnectException.TIME_OUT, e));
		}
		catch (Exception e)
		{
			actionEvent = new ActionEvent(this, ActionEvent.ERROR, action, new HttpConnectException(e.Message, HttpConnectException.INNER_EXCEPTION, e));
		}
		TcpManager.post(() => callBack(actionEvent));
	}
}
