/*
 * Maps a social network name to the sprite for its button in the up state or the down state, with
 * one Inspector-assigned Sprite field per network and per state. GetButtonUp and GetButtonDown are
 * parallel switches over the same twenty names, so adding a network means adding two fields and a
 * case in each method. Any name that matches no case, including null, falls back to the first
 * network's sprites.
 */
using UnityEngine;

public class BankButtons : MonoBehaviourSingleton<BankButtons>
{

    /// <summary>
    /// Up-state sprites, one per network. They are public so Unity serializes them and they can be
    /// assigned in the Inspector; a field left unassigned gives no sprite for that name.
    /// </summary>
    public Sprite upButtonMeowerrr;
    public Sprite upButtonSphinxBook;
    public Sprite upButtonInstaRa;
    public Sprite upButtonTinubis;
    public Sprite upButtonGizaChat;
    public Sprite upButtonYouTut;
    public Sprite upButtonSwarmcophagus;
    public Sprite upButtonAnkhedin;
    public Sprite upButtonPinedjerest;
    public Sprite upButtonPharaohscope;
    public Sprite upButtonNefertify;
    public Sprite upButtonGlyphApp;
    public Sprite upButtonRadixit;
    public Sprite upButtonTawaretch;
    public Sprite upButtonNile;
    public Sprite upButtonObeliskFM;
    public Sprite upButtonScarablr;
    public Sprite upButtonMummyUp;
    public Sprite upButtonGosiris;
    public Sprite upButtonMypyramid;

    /// <summary>
    /// Down-state sprites, matched name for name with the up-state set above. GetButtonDown reads
    /// only these fields.
    /// </summary>
    public Sprite downButtonMeowerrr;
    public Sprite downButtonSphinxBook;
    public Sprite downButtonInstaRa;
    public Sprite downButtonTinubis;
    public Sprite downButtonGizaChat;
    public Sprite downButtonYouTut;
    public Sprite downButtonSwarmcophagus;
    public Sprite downButtonAnkhedin;
    public Sprite downButtonPinedjerest;
    public Sprite downButtonPharaohscope;
    public Sprite downButtonNefertify;
    public Sprite downButtonGlyphApp;
    public Sprite downButtonRadixit;
    public Sprite downButtonTawaretch;
    public Sprite downButtonNile;
    public Sprite downButtonObeliskFM;
    public Sprite downButtonScarablr;
    public Sprite downButtonMummyUp;
    public Sprite downButtonGosiris;
    public Sprite downButtonMypyramid;

    /// <summary>
    /// Finds the up-state sprite by an exact, case-sensitive match on the name. Some keys differ
    /// from the field names: "Obelisk.FM" maps to upButtonObeliskFM and "Gosiris+" maps to
    /// upButtonGosiris, so callers must pass the punctuated form.
    /// </summary>
    public Sprite GetButtonUp(string name)
    {
        switch (name)
        {
            case "Meowerrr":
                return upButtonMeowerrr;
            case "SphinxBook":
                return upButtonSphinxBook;
            case "InstaRa":
                return upButtonInstaRa;
            case "Tinubis":
                return upButtonTinubis;
            case "GizaChat":
                return upButtonGizaChat;
            case "YouTut":
                return upButtonYouTut;
            case "Swarmcophagus":
                return upButtonSwarmcophagus;
            case "Ankhedin":
                return upButtonAnkhedin;
            case "Pinedjerest":
                return upButtonPinedjerest;
            case "Pharaohscope":
                return upButtonPharaohscope;
            case "Nefertify":
                return upButtonNefertify;
            case "GlyphApp":
                return upButtonGlyphApp;
            case "Radixit":
                return upButtonRadixit;
            case "Tawaretch":
                return upButtonTawaretch;
            case "Nile":
                return upButtonNile;
            case "Obelisk.FM":
                return upButtonObeliskFM;
            case "Scarablr":
                return upButtonScarablr;
            case "MummyUp":
                return upButtonMummyUp;
            case "Gosiris+":
                return upButtonGosiris;
            case "Mypyramid":
                return upButtonMypyramid;
            // Unknown names, a different casing such as "nile", and null all end up here. A C#
            // switch on a null string with no null case goes to default, so this returns the first
            // network's button instead of throwing.
            default:
                return upButtonMeowerrr;
        }
    }

    /// <summary>
    /// Mirror of GetButtonUp over the down-state fields. The case list must stay identical to the
    /// one in GetButtonUp, otherwise one name would get its up and down sprites from different
    /// networks.
    /// </summary>
    public Sprite GetButtonDown(string name)
    {
        switch (name)
        {
            case "Meowerrr":
                return downButtonMeowerrr;
            case "SphinxBook":
                return downButtonSphinxBook;
            case "InstaRa":
                return downButtonInstaRa;
            case "Tinubis":
                return downButtonTinubis;
            case "GizaChat":
                return downButtonGizaChat;
            case "YouTut":
                return downButtonYouTut;
            case "Swarmcophagus":
                return downButtonSwarmcophagus;
            case "Ankhedin":
                return downButtonAnkhedin;
            case "Pinedjerest":
                return downButtonPinedjerest;
            case "Pharaohscope":
                return downButtonPharaohscope;
            case "Nefertify":
                return downButtonNefertify;
            case "GlyphApp":
                return downButtonGlyphApp;
            case "Radixit":
                return downButtonRadixit;
            case "Tawaretch":
                return downButtonTawaretch;
            case "Nile":
                return downButtonNile;
            case "Obelisk.FM":
                return downButtonObeliskFM;
            case "Scarablr":
                return downButtonScarablr;
            case "MummyUp":
                return downButtonMummyUp;
            case "Gosiris+":
                return downButtonGosiris;
            case "Mypyramid":
                return downButtonMypyramid;
            // Uses the same fallback as the up lookup, so an unmatched name still gets a matching
            // up/down pair from the first network.
            default:
                return downButtonMeowerrr;
        }
    }
}
