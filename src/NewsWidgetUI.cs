/*
 * Scrolling news ticker. It starts a news fetch in Start and listens for news updates while
 * enabled. Messages move one at a time from right to left, and the next message is taken when a
 * move completes. m_isComplete decides whether RefreshMessage takes a new message or restarts the
 * current one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewsWidgetUI : MonoBehaviour {

	public Text textMessage;

	private bool m_isComplete = true;

	// Use this for initialization
	void Start () {
        // The fetch runs as a coroutine on this object; the update event then calls UpdateUI.
        StartCoroutine(GameController.NetData.GetNewsList());
    }

    void OnEnable(){
		NetdataManager.OnNewsDataUpdated += OnNewsDataUpdated;
		UpdateUI ();
	}

	void OnDisable(){
		NetdataManager.OnNewsDataUpdated -= OnNewsDataUpdated;
		ShowUI (false);
	}

	private void RefreshMessage(){
		// A move still running (news updated mid-scroll) gives way to the new one.
		textMessage.rectTransform.DOKill (false);
		// A new message is taken only after a finished move or a reset. An interrupted message
		// restarts from the right with the same text.
		if (m_isComplete) {
			textMessage.text = GameController.News.NextMessage ();
		}
		textMessage.enabled = true;
		// Example: a width of 300 starts at x = 300 and ends at -500 - 150 = -650.
		var pos = textMessage.rectTransform.anchoredPosition;
		pos.x = textMessage.preferredWidth;
		textMessage.rectTransform.anchoredPosition = pos;
		pos.x = -500 - textMessage.preferredWidth * 0.5f;
		// Speed-based, so 50 is units per second and longer text takes longer to cross.
		textMessage.rectTransform.DOAnchorPos (pos, 50, false).SetSpeedBased ().SetDelay (0.1f).SetEase(Ease.Linear).OnComplete (() => {
			OnMoveComplete();
		});
		m_isComplete = false;
	}

	private void OnMoveComplete(){
		m_isComplete = true;
		textMessage.DOKill (false);
		textMessage.enabled = false;
		RefreshMessage ();
	}

	private void UpdateUI(){
		// The ticker is hidden whenever the shared news list is empty.
		if (NewsManager.newsList.Count == 0) {
			ShowUI (false);
		}
		else {
			ShowUI (true);
		}
	}


	private void ShowUI(bool ifShouldShow){
		if (ifShouldShow) {
			RefreshMessage ();
		} else {
			// Hiding clears the text and stops the move.
			textMessage.text = string.Empty;
			// The move stops with the ticker, and the next showing starts on a new message.
			textMessage.rectTransform.DOKill (false);
			m_isComplete = true;
		}

        textMessage.enabled = ifShouldShow;
        // These calls target the Text component, not its RectTransform, so the scroll tween
        // started by RefreshMessage keeps running.
        textMessage.DOPause ();
		textMessage.DOKill (false);
	}

	private void OnNewsDataUpdated(){
		UpdateUI ();
	}
}
