using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    public enum eMessageBoxType
    {
        None,
    }

    public enum eMessageBoxButton
    {
        OK,
    }

    /// <summary>
    /// Shows one message box at a time. The view is built on first use: a "MessageBox" object with
    /// a "MessageText" Text and an "OK" Button.
    /// </summary>
    public class JWindowManager : JSingleton<JWindowManager>
    {
        private GameObject _messageBox;
        private Text _messageText;
        private Action<eMessageBoxButton> _messageCallback;

        public void ShowMessageBox(eMessageBoxType type, string text, Action<eMessageBoxButton> callback)
        {
            // The view is built again if it was destroyed (e.g. with the scene).
            if (_messageBox == null)
            {
                createMessageBox();
            }

            _messageText.text = text;
            _messageCallback = callback;
            _messageBox.SetActive(true);
        }

        /// <summary>
        /// Hides the box and calls the callback of the last ShowMessageBox once with the button.
        /// </summary>
        public void CloseMessageBox(eMessageBoxButton button)
        {
            if (_messageBox != null)
            {
                _messageBox.SetActive(false);
            }

            var callback = _messageCallback;
            _messageCallback = null;
            callback?.Invoke(button);
        }

        private void createMessageBox()
        {
            _messageBox = new GameObject("MessageBox");

            var textObject = new GameObject("MessageText");
            textObject.transform.parent = _messageBox.transform;
            _messageText = textObject.AddComponent<Text>();

            var okObject = new GameObject("OK");
            okObject.transform.parent = _messageBox.transform;
            var okButton = okObject.AddComponent<Button>();
            okButton.onClick.AddListener(() => CloseMessageBox(eMessageBoxButton.OK));

            _messageBox.SetActive(false);
        }
    }
}
