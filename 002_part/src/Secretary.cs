/*
 * Drives one speaking-character widget: each setup method calls Initialize to find the child
 * objects, sizes the two comment labels and the next marker for a small or large layout, places
 * and scales the character, and picks its sprite. SetComment then shows text. SetComment,
 * ShowAllText and HideNextMarker use the cached child references, so one of the setup methods must
 * have run first. The two comment labels alternate, so each new text goes to a freshly activated
 * label while the previous one is hidden.
 */
using UnityEngine;

public class Secretary : MonoBehaviour
{
    public const string BLACK = "[000000]";
    public const string RED = "[ff0000]";

    private const int COMMENT_WIDTH_WITH_LARGE_CHAR = 494;
    private const int COMMENT_WIDTH_WITH_SMALL_CHAR = 350;
    private const float CHARACTOR_SCALE = 1f;

    private GameObject charactor;
    private GameObject nextMarker;
    private GameObject fukidashi;

    /// <summary>
    /// Index, 0 or 1, of the comment label now shown. SetComment flips it before it shows any text.
    /// </summary>
    private int currentIndex = 0;

    private Vector3 SMALL_SECRETARY_POSITION = new Vector3(180, 60, 0);
    private Vector3 LARGE_SECRETARY_POSITION = new Vector3(160, 180, 0);
    private static Vector3 NEXT_MARKER_POSITION_WITH_LARGE_CHAR = new Vector3(247.5f, -69, 0);
    private static Vector3 NEXT_MARKER_POSITION_WITH_SMALL_CHAR = new Vector3(104.5f, -69, 0);

    private GameObject[] comment = new GameObject[2];
    private Vector3 CLUB_OWNER_POSITION = new Vector3(160, 160, 1);

    /// <summary>
    /// Reached through SendMessage. Hides the shown label, toggles to the other one (0 → 1 → 0) and
    /// sends it "Show" with the text, so the text always lands on the label that was just
    /// activated.
    /// </summary>
    private void SetComment(string text)
    {
        comment[currentIndex].SetActive(false);
        currentIndex = (currentIndex + 1) % 2;
        comment[currentIndex].SetActive(true);
        comment[currentIndex].SendMessage("Show", text);
    }

    private void ShowAllText()
    {
        // Sent only to the active label, so it finishes the text started by the latest SetComment.
        comment[currentIndex].SendMessage("ShowAllText");
    }

    private void Initialize()
    {
        // Looks up children by name. If a child is missing, the .gameObject access fails here,
        // before any layout is applied.
        comment[0] = transform.Find("Comment0").gameObject;
        comment[1] = transform.Find("Comment1").gameObject;
        nextMarker = transform.Find("NextMarker").gameObject;
        fukidashi = transform.Find("Fukidashi").gameObject;
        charactor = transform.Find("Secretary").gameObject;
    }

    public void SetSmallSizeSecretary()
    {
        Initialize();
        SetCommentForSmallSize();
        SetPositionForSmallSecretary();
        // The "Sprite" child's SetSprite picks an atlas from the name and resizes the sprite. The
        // small layout draws it at depth 6, and the large layouts use depth 4.
        GameObject sprite = charactor.transform.Find("Sprite").gameObject;
        sprite.SendMessage("SetSprite", "hisho_S");
        charactor.transform.Find("Sprite").GetComponent<UISprite>().depth = 6;
    }

    private void SetCommentForSmallSize()
    {
        comment[0].GetComponent<UILabel>().lineWidth = COMMENT_WIDTH_WITH_SMALL_CHAR;
        comment[1].GetComponent<UILabel>().lineWidth = COMMENT_WIDTH_WITH_SMALL_CHAR;
        nextMarker.transform.localPosition = NEXT_MARKER_POSITION_WITH_SMALL_CHAR;
        // The tween endpoints are taken after the move, so the marker bobs 10 units up from the
        // spot this layout sets. Setting from and to before repositioning would make it bob around
        // the old spot.
        nextMarker.GetComponent<TweenPosition>().from = nextMarker.transform.localPosition;
        nextMarker.GetComponent<TweenPosition>().to   = nextMarker.transform.localPosition + new Vector3(0, 10, 0);
        // The small layout hides the fukidashi object, and both large layouts show it.
        fukidashi.SetActive(false);
    }

    private void SetPositionForSmallSecretary()
    {
        charactor.transform.localPosition = SMALL_SECRETARY_POSITION;
        // With CHARACTOR_SCALE at 1, this divides to Vector3.one, the same scale the large layout
        // uses.
        charactor.transform.localScale = Vector3.one / CHARACTOR_SCALE;
    }

    public void SetLargeSizeSecretary()
    {
        Initialize();
        SetCommentForLargeSize();
        SetPositionForLargeSecretary();
        GameObject sprite = charactor.transform.Find("Sprite").gameObject;
        sprite.SendMessage("SetSprite", "hisho_L");
        charactor.transform.Find("Sprite").GetComponent<UISprite>().depth = 4;
    }

    private void SetCommentForLargeSize()
    {
        comment[0].GetComponent<UILabel>().lineWidth = COMMENT_WIDTH_WITH_LARGE_CHAR;
        comment[1].GetComponent<UILabel>().lineWidth = COMMENT_WIDTH_WITH_LARGE_CHAR;
        nextMarker.transform.localPosition = NEXT_MARKER_POSITION_WITH_LARGE_CHAR;
        nextMarker.GetComponent<TweenPosition>().from = nextMarker.transform.localPosition;
        nextMarker.GetComponent<TweenPosition>().to   = nextMarker.transform.localPosition + new Vector3(0, 10, 0);
        fukidashi.SetActive(true);
    }

    private void SetPositionForLargeSecretary()
    {
        charactor.transform.localPosition = LARGE_SECRETARY_POSITION;
        charactor.transform.localScale = Vector3.one;
    }

    private void HideNextMarker()
    {
        nextMarker.GetComponent<UISprite>().enabled = false;
    }

    public void SetRivalClubOwner(string spriteName)
    {
        Initialize();
        // Reuses the large layout's label width, marker and fukidashi. The character goes to
        // CLUB_OWNER_POSITION and shows the sprite name given by the caller.
        SetCommentForLargeSize();
        SetPositionForRivalClubOwner();
        GameObject sprite = charactor.transform.Find("Sprite").gameObject;
        sprite.SendMessage("SetSprite", spriteName);
        charactor.transform.Find("Sprite").GetComponent<UISprite>().depth = 4;
    }


    private void SetPositionForRivalClubOwner()
    {
        charactor.transform.localPosition = CLUB_OWNER_POSITION;
        charactor.transform.localScale = Vector3.one;
    }

}
