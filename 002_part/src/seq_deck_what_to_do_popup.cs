/*
 * Popup for one deck that lets the player rename it and then choose use, delete or close. Init
 * stores a receiver object and a method name, and each button reports an E_RESULT to that receiver
 * through SendMessage before closing. SetDeckId must be called before any button is pressed,
 * because every handler indexes the deck table with selectDeckId. Typed names pass through
 * OnSelect and OnSubmit into inputStr, and only use and close copy inputStr back into the deck
 * table.
 */
using System;
using UnityEngine;

public class seq_deck_what_to_do_popup : SeqPopup
{
    public enum E_RESULT
    {
        CLOSE = -1,
        USE,
        DELETE,
    }

    public UILabel label_contents;

    public GameObject threeButtons;

    public UIInput entryform_deckName;
    public Transform title;
    public Transform closeButton;
    public Transform image;
    private GameObject message_receiver = null;
    private string receiver_func_name = string.Empty;

    private int selectDeckId;
    private bool hasSubmitted;
    private string inputStr = string.Empty;

    /// <summary>
    /// Shared by every instance so the validator delegate is created only once; Awake assigns it
    /// and points EmojiValidator at this input's font.
    /// </summary>
    static UIInput.Validator bdv;
    private void Awake()
    {
        this.canReturnByHWButton = true;
        this.back_sequence = string.Empty;

        on_back_button = OnClickClose;

        entryform_deckName.validator = bdv ?? (bdv = new UIInput.Validator(EmojiValidator.ValidatorWithCheckInvisible));
        EmojiValidator.useFont = entryform_deckName.label.font;
    }

    protected override void Start()
    {
        base.Start();
    }

    public void Init(GameObject _message_receiver, string _receiver_func_name, float pos_z = -16, bool _isUsingDeck=false)
    {
        message_receiver = _message_receiver;
        receiver_func_name = _receiver_func_name;

        var pos = transform.localPosition;
        pos.z = pos_z;
        transform.localPosition = pos;
        // In-use layout hides the three action buttons and moves the name field, image, title and
        // close button to fixed values, e.g. image y scale 420 and close button y -140.
        if (_isUsingDeck)
        {
          threeButtons.SetActive(false);
          var entPos = entryform_deckName.gameObject.transform.localPosition;
          entPos.y = 0;
          entryform_deckName.gameObject.transform.localPosition = entPos;
          var imagePos = image.localScale;
          imagePos.y = 420;
          image.localScale = imagePos;
          var titlePos = title.localPosition;
          titlePos.y = 160;
          title.localPosition = titlePos;
          var closeBtnPos = closeButton.localPosition;
          closeBtnPos.y = -140;
          closeButton.localPosition = closeBtnPos;
        }
    }

    public void SetContentsText( string _text )
    {
        if( null != label_contents ) {
            label_contents.text = _text;
        }
    }

    public void SetDeckId(int _deckId)
    {
        selectDeckId = _deckId;

        var ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
        inputStr = ldb_deck.decks[selectDeckId].deck_name;

        entryform_deckName.text = inputStr;
    }

    private void OnClickUse()
    {
        var ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
        // The edited name is saved before notifying, so the receiver already finds the new name in
        // the deck table.
        ldb_deck.decks[selectDeckId].deck_name = inputStr;

        if ( null != message_receiver ) {
            message_receiver.SendMessage( receiver_func_name, E_RESULT.USE );
        }
        Close();
    }

    private void OnClickDelete()
    {
        // Delete reports without copying inputStr, so the stored name is left as it was.
        if ( null != message_receiver ) {
            message_receiver.SendMessage( receiver_func_name, E_RESULT.DELETE );
        }
        Close();
    }

    private void OnClickDeckDetails()
    {
        if (SequenceManager.Instance.IsChanging())return;
        // The profile popup is placed at this popup's z minus 30.
        GameObject pp = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_myteam_profile", new Vector3(0, 0, gameObject.transform.localPosition.z-30), this );
        ui_popup_team_profile script = pp.GetComponent<ui_popup_team_profile>();
        script.Init( ui_popup_team_profile.Type.My, selectDeckId,-1);
    }

    private void OnClickClose()
    {
        var ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
        ldb_deck.decks[selectDeckId].deck_name = inputStr;

        if ( null != message_receiver ) {
            message_receiver.SendMessage( receiver_func_name, E_RESULT.CLOSE);
        }
        Close();
    }

    /// <summary>
    /// Gaining focus clears hasSubmitted, and losing focus submits the field's text, so a name is
    /// processed even if the player never presses submit.
    /// </summary>
    void OnSelect(bool selected)
    {
        if (selected)
        {
            hasSubmitted = false;
        }
        else
        {
            OnSubmit(entryform_deckName.text);
        }
    }

    void OnSubmit(string inputString)
    {
        // Only the first submit after focus is handled, so an explicit submit followed by losing
        // focus does not run the checks twice.
        if (hasSubmitted)
        {
            return;
        }
        hasSubmitted = true;
        // Empty input becomes a default name built from the deck index plus one, e.g. selectDeckId
        // 0 gives デッキ1.
        if (string.IsNullOrEmpty(inputString))
        {
            // デフォルト名
            inputString = "デッキ" + (selectDeckId + 1);
        }

        var ldb_badword = LDBManager.Instance.GetTable<LdbBadword>();
        // A rejected name opens the warning popup and falls back to the name already stored for
        // this deck.
        if (!ldb_badword.CheckAvailable(inputString))
        {
            GameObject pp = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_deckname_badword", new Vector3(0, 0, gameObject.transform.localPosition.z-15), this);
            var ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
            inputString = ldb_deck.decks[selectDeckId].deck_name;
        }

        // Whichever name survives has invisible characters stripped for the label's font before it
        // is kept in inputStr.
        inputStr = UI_PDP_Utils.RemoveInVisibleChar(entryform_deckName.label.font, inputString);
    }
}
