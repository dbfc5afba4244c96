/*
 * Shows a titled message with a single accept button. Load fills three text fields from its
 * options and wires the button to the passed callback. It replaces any listener that a previous
 * Load attached.
 */
using System;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

    public class AlertPopup: Popup
    { 
        [SerializeField] private Text _title;
        [SerializeField] private Text _description;
        [SerializeField] private Button _acceptBtn;
        [SerializeField] private Text _acceptLabel;
        private UnityEngine.Events.UnityAction _acceptListener;
       
        public override void Load(params object[] options)
        {
            base.Load();
    
            // The options order is fixed: title, description, button label, then an Action. A
            // value of the wrong type throws an InvalidCastException. A null action is allowed,
            // because the click invokes it with ?.
            _title.text = (string)options[0];
            _description.text = (string)options[1];
            _acceptLabel.text = (string)options[2];
            var acceptAction = (Action) options[3];

            // The previous Load's listener goes, so a reused popup runs only the latest action.
            _acceptBtn.onClick.RemoveListener(_acceptListener);
            _acceptListener = () =>
            {
                Debug.Log("OnClick_AcceptBtn");
                acceptAction?.Invoke();
        
            };
            _acceptBtn.onClick.AddListener(_acceptListener);
        }
    }
