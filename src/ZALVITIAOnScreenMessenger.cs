/*
 * Builds ten message objects from a template under a canvas, then reuses them in turn to show text
 * one message at a time. SendScreenMessage writes text into the next pooled object and queues it.
 * Update reveals one queued object whenever the timer allows, and pressing G sends a numbered test
 * message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ZALVITIAOnScreenMessenger : MonoBehaviour
{
	public ZALVITIAOnScreenMessage textSample;
	public Canvas currentCanvas;
	static ZALVITIAOnScreenMessenger _instance;
	const int messageSize = 10;
	ZALVITIAOnScreenMessage[] m_texts = new ZALVITIAOnScreenMessage[messageSize];
	Queue<ZALVITIAOnScreenMessage> messageQueue = new Queue<ZALVITIAOnScreenMessage>();
	float messagingInterval = 0.5f;
	int testI = 0;
	int currentMessageIndex;
	bool isMessaging = false;
	float messageTimer;
	void Start ()
	{
		if(textSample == null || currentCanvas == null)
		{
			Debug.LogError("textsample and currentcanvas can't be null");
		}

		for(int i = 0; i < m_texts.Length;++i)
		{
			ZALVITIAOnScreenMessage message = Instantiate(textSample);
			message.Init();
			message.GetComponent<Text>().rectTransform.SetParent(currentCanvas.transform, false);
			m_texts[i] = message;
		}
	}
	public static ZALVITIAOnScreenMessenger Instance {
		get {
			if (_instance == null)
			{
				_instance = FindObjectOfType<ZALVITIAOnScreenMessenger>();
			}
			return _instance;
		}
		
	}
	public void SendScreenMessage(string screenMessage)
	{
		if (currentMessageIndex < m_texts.Length)
		{
			m_texts[currentMessageIndex].Text = screenMessage;
			messageQueue.Enqueue(m_texts[currentMessageIndex]);
			currentMessageIndex++;

		}
		else
		{
			// After the tenth message the index wraps to 0, so the eleventh overwrites the first
			// object's text, even if that object is still waiting in the queue.
			currentMessageIndex = 0;
			m_texts[currentMessageIndex].Text = screenMessage;
			messageQueue.Enqueue(m_texts[currentMessageIndex]);
			currentMessageIndex++;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// messageTimer starts at 0, so the first message shows at once; showing one at 3.0 s holds
		// the next until after 3.5 s.
		if(messageQueue.Count > 0 && messageTimer < Time.time)
		{
			messageQueue.Dequeue().ShowMessage();
			messageTimer = Time.time + messagingInterval;
		}
		if(Input.GetKeyDown(KeyCode.G))
		{
			SendScreenMessage("Test" + testI);
			testI++;
		}
	}	
}
