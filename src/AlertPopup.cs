using System;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

    /// <summary>
    /// Options must be title, description, accept label (all strings) and an Action, which may be
    /// null.
    /// </summary>
    public class AlertPopup: Popup
    { 
        [SerializeField] private Text _title;
        [SerializeField] private Text _description;
        [SerializeField] private Button _acceptBtn;
        [SerializeField] private Text _acceptLabel;
       
        public override void Load(params object[] options)
        {
            base.Load();
    
            _title.text = (string)options[0];
            _description.text = (string)options[1];
            _acceptLabel.text = (string)options[2];
            var acceptAction = (Action) options[3];

            // A listener is added on every Load and never removed, so a reused popup runs every
            // earlier action on each click.
            _acceptBtn.onClick.AddListener(() =>
            {
                Debug.Log("OnClick_AcceptBtn");
                acceptAction?.Invoke();
        
            });
        }
    }
