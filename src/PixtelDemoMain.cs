/*
 * Runs a one-screen Unity purchase demo as a small state machine. OnGUI redraws every GUI event
 * and dispatches on curpage; each Page method draws one screen and moves to another through
 * GotoPage. GotoPage clears binit, so a page's first frame fetches its product data or starts its
 * action once, and later frames only draw. Start must run first: it creates the PXInapp session,
 * registers this object as payment callback and loads the saved arrow count. Payment results
 * arrive later in onPayment, which picks a page from the result code and, for arrows, adds the
 * purchased amount and saves it.
 */
using UnityEngine;

public class PixtelDemoMain : MonoBehaviour,PXInapp.PaymentCallback {
	
	/// <summary>
	/// Item ids passed to PXInapp. PageMain and PageSend treat a checkPayment result equal to one
	/// of these ids as that item already paid.
	/// </summary>
	private const int ITEM_UNLOCK	= 1;
	private const int ITEM_ARROWS	= 2;
	private const int ITEM_SHIELD	= 3;
	/// <summary>
	/// Consumable arrow total, loaded from and saved to the PlayerPrefs key "arrow". Only onPayment
	/// increases it, and the RESET button sets it back to zero.
	/// </summary>
	private int arrowcount;  
	
	/// <summary>
	/// Screens the OnGUI switch can show; curpage holds the current one.
	/// </summary>
	public enum ePage {
		eMain,
		eBuy,
		eBuyWithCode,
		eCode,
		ePaymentInProgress,
		ePaymentOk,
		eSend,
		eSendImpossible,
		eInsufficientCredit,
		eUnknown
	}
	
	/// <summary>
	/// Item the current buy flow concerns. The main page buttons set it, and onPayment overwrites
	/// it with the paid product's id, so the pages that follow describe that product.
	/// </summary>
	private int curitem = ITEM_UNLOCK;
	private ePage curpage;
	private PXInappProduct inappproduct;
	private PXInappProduct inappUnlock;
	private PXInappProduct inappArrows;
	private PXInappProduct inappShield;
	private int unlock;
	private int unlockshield;
	
	public GUISkin skin;
	/// <summary>
	/// False on the first frame after a page change, so each page runs its one-time setup. A page
	/// whose setup returns early leaves it false and retries on the next frame.
	/// </summary>
	private bool binit;
	private TouchScreenKeyboard keyboard;
	private string str1;
	private string str2;
	private string str3;
	
	private string code;
	/// <summary>
	/// Result of the last checkPaymentCode call. PageCode resets it to 0 on entry, so the
	/// invalid-code message shows only after a negative result.
	/// </summary>
	private int ret;
	
	void Start () {
		code = string.Empty;
		PXInapp.create(this,"YOUR_PXINAPP_APP_KEY",true);
		PXInapp.setPaymentCallback(this);
        
		arrowcount = 0;
		// GetInt returns 0 when "arrow" was never saved, so a first run starts with no arrows.
		arrowcount = PlayerPrefs.GetInt("arrow");
        
		// resume is also called each time the app regains focus, in OnApplicationFocus.
		PXInapp.resume();
		GotoPage(ePage.eMain);
	}
	
	/// <summary>
	/// Draws a centred label twice, first the French text and then the English one wrapped as
	/// "[EN:...]". GUI.color stays at the given colour for the controls drawn after it, which is
	/// why PageCode sets it back to white.
	/// </summary>
	void addText(string str,string stren,Color color) {
		GUI.color = color;
		GUIStyle style = new GUIStyle();
		style.alignment = TextAnchor.MiddleCenter;
		style.normal.textColor = color;
		GUILayout.Box(str,style);
		GUILayout.Box("[EN:" + stren + "]\n",style);
	}
	
	bool addButton(string str) {
		return addButton(str,-1);
	}
	
	/// <summary>
	/// Draws a button that is enabled only when disable is negative. Passing a checkPayment status
	/// therefore disables the button once that status is zero or more. GUI.enabled is restored so
	/// later controls stay enabled, and the method returns true only on the event in which the
	/// button is clicked.
	/// </summary>
	bool addButton(string str,int disable) {
		bool ret = false;
		string label = "\n" + str + "\n";
		GUI.enabled = (disable<0);
		ret = GUILayout.Button(label);
		GUI.enabled = true;
		return ret;
	}
	
	/// <summary>
	/// Runs for every GUI event, so the page method for curpage draws and handles its buttons
	/// several times per frame. A GotoPage call made inside it takes effect from the next event.
	/// </summary>
	void OnGUI() {
		GUI.skin = skin;
		GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height));
		switch (curpage) {
		case ePage.eMain:
			Debug.Log("loading main");
			PageMain();
			break;
		case ePage.eBuy:
			PageBuy();
			break;
		case ePage.eBuyWithCode:
			PageBuyWithCode();
			break;
		case ePage.eCode:
			PageCode();
			break;
		case ePage.ePaymentInProgress:
			PagePaymentInProgress();
			break;
		case ePage.ePaymentOk:
			PagePaymentOk();
			break;
		case ePage.eSend:
			PageSend();
			break;
		case ePage.eSendImpossible:
			PageSendImpossible();
			break;
		case ePage.eInsufficientCredit:
			PageInsufficientCredit();
			break;
		case ePage.eUnknown:
			PageUnknown();
			break;
		}
		GUILayout.EndArea();
        
		// Unity delivers the Android back key as Escape, so pressing it on Android quits the app
		// from any page.
		if (Application.platform==RuntimePlatform.Android) {
			if (Input.GetKey(KeyCode.Escape)) {
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Clearing binit makes the target page redo its setup even when it is the current page, as the
	/// RESET button does with eMain.
	/// </summary>
	void GotoPage(ePage page) {
		curpage = page;
		binit = false;
	}
	
	void ReturnToMenu() {
		GotoPage(ePage.eMain);
	}
    
	/// <summary>
	/// Opens the URL that PXInapp returns for "CGV" in a web view; does nothing when that URL is
	/// null.
	/// </summary>
	void GotoCGV() {
		string url = PXInapp.getUrl("CGV");
		if (url==null) {
			return;
		}
		PXInappUnity.loadWebView(url);
	}
	
	void PageMain() {
		// If any of the three products is missing, binit stays false and the page draws nothing,
		// retrying every frame until PXInapp supplies all three.
		if (!binit) {
			inappUnlock = PXInapp.getInappProduct(ITEM_UNLOCK);
			inappArrows = PXInapp.getInappProduct(ITEM_ARROWS);
			inappShield = PXInapp.getInappProduct(ITEM_SHIELD);
			if (inappUnlock==null || inappArrows==null || inappShield==null) {
				Debug.Log("Loading Main Page failed");
				return;
			}
            
            // An unlock status equal to ITEM_UNLOCK marks the game as bought. The raw status is
            // also kept so the button below is disabled whenever it is non-negative.
            unlock     = PXInapp.checkPayment(ITEM_UNLOCK);
			if (unlock==ITEM_UNLOCK) {
				str1 = "Jeu acheté, vous pouvez jouer!\n[EN:The game purchase is successful, you can now play !]";
			} else {
				str1 = "Acheter le jeu pour " + inappUnlock.priceString + "\n[EN:Purchase the game for " + inappUnlock.priceString + "]";
			}
            
			unlockshield = PXInapp.checkPayment(ITEM_SHIELD);
			if (unlockshield==ITEM_SHIELD) {
				str2 = "Vous possédez votre bouclier\n[EN:You have your shield]";
			}
			else {
				str2 = "Acheter votre bouclier pour " + inappShield.priceString + "\n[EN:Buy your shield for " + inappShield.priceString + "]";
			}
			
			binit = true;
		}
		
		addText("\nJeu de test PXInapp v1.0.3t","PXInapp v1.0.3t Test game",Color.white);
		addText("Exemple de démo à débloquer","Demo unlock example",Color.white);
		
		// A fresh checkPayment decides the route: -2 leads to the plain purchase page, and any
		// other value leads to the retry page that also offers code entry. The arrows and shield
		// buttons follow the same rule.
		if (addButton(str1,unlock)) {
			curitem = ITEM_UNLOCK;
			int status = PXInapp.checkPayment(curitem);
			if (status==-2) {
				GotoPage(ePage.eBuy);
				
			}
			else {
				GotoPage(ePage.eBuyWithCode);
			}
		}
		
		addText("\nExemple d’achats intégrés","Inapp purchases example",Color.white);
        
        if (arrowcount==0) {
            addText("Vous avez " + arrowcount + " flèche","You have " + arrowcount + " arrow",Color.white);
        }
        else {
            addText("Vous avez " + arrowcount + " flèches","You have " + arrowcount + " arrows",Color.white);            
        }
        
		// No disable argument is passed, so this button always stays enabled and arrows can be
		// bought repeatedly, unlike the unlock and shield items.
		if (addButton("Acheter " + inappArrows.amount + " flèches pour " + inappArrows.priceString + "\n[EN:Purchase " + inappArrows.amount + " arrows for " + inappArrows.priceString + "]")) {
			curitem = ITEM_ARROWS;
			int status = PXInapp.checkPayment(curitem);
			if (status==-2) {
				GotoPage(ePage.eBuy);
			}
			else {
				GotoPage(ePage.eBuyWithCode);
			}
		}
        
		if (addButton(str2,unlockshield)) {
			curitem = ITEM_SHIELD;
        	int status = PXInapp.checkPayment(curitem);
			if (status==-2) {
				GotoPage(ePage.eBuy);
			}
			else {
				GotoPage(ePage.eBuyWithCode);
			}
		}
		
		// The code-entry option appears only while getPaymentAskforSmsCode returns 1.
		if (PXInapp.getPaymentAskforSmsCode()==1) {
			addText("\nSi vous avez reçu un SMS avec le code d'activation\n choisir ENTRER CODE","If you have received an SMS with the activation code\n select ENTER CODE",Color.white);
			if (addButton("ENTRER CODE\n[EN:ENTER CODE]")) {
				GotoPage(ePage.eCode);
			}
		}
		
		GUILayout.FlexibleSpace();
        
        // Clears the arrows, PXInapp state and all PlayerPrefs, then re-enters the main page so
        // product statuses and labels are rebuilt.
        if (addButton("RESET (test seulement)\n[EN:RESET (test mode only]")) {
            arrowcount = 0;
            PXInapp.reset();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();

            GotoPage(ePage.eMain);
        }
	}
	
	/// <summary>
	/// Shows curitem's price and waits for confirmation; CONFIRM moves to eSend, where the payment
	/// is started.
	/// </summary>
	void PageBuy() {
        if (!binit) {
			inappproduct = PXInapp.getInappProduct(curitem);
			if (inappproduct==null) {
				return;
			}
			binit = true;
		}
		
        switch (curitem) {
        case ITEM_UNLOCK:
			addText("Choisir CONFIRMER pour acheter le jeu " + inappproduct.priceString,"Click CONFIRM to buy the game for " + inappproduct.priceString,Color.white);
            break;
        	
		case ITEM_ARROWS:
			addText("Choisir CONFIRMER pour acheter " + inappproduct.amount + " flèches pour " + inappproduct.priceString,"Click CONFIRM to buy " + inappproduct.amount + " arrows for " + inappproduct.priceString,Color.white);
			break;
	        	
		case ITEM_SHIELD:
			addText("Choisir CONFIRMER pour acheter votre bouclier " + inappproduct.priceString,"Click CONFIRM to buy your shield for " + inappproduct.priceString,Color.white);
            break;
        }
        
        if (addButton("CONFIRMER\n[EN:CONFIRM]")) {
            GotoPage(ePage.eSend);
        }
        
        if (addButton("Conditions générales de vente\n[EN:General terms and conditions of sale]")) {
            GotoCGV();
        }
            
        if (addButton("RETOUR\n[EN:BACK]")) {
            ReturnToMenu();
        }
	}
	
	/// <summary>
	/// Same confirmation as PageBuy, plus a failure notice and the SMS code option. It is reached
	/// when checkPayment returned something other than -2, or when onPayment received -4.
	/// </summary>
	void PageBuyWithCode() {
        if (!binit) {
			inappproduct = PXInapp.getInappProduct(curitem);
			if (inappproduct==null) {
				return;
			}
			binit = true;
		}
        
        addText("Votre achat n'a pas été validé.\nVous étiez peut être hors couverture, ou credit insuffisant.","Your purchase could not be completed.\nMaybe you had no signal, or insufficient credit.\n",Color.white);
		
        switch (curitem) {
        case ITEM_UNLOCK:
            addText("Choisir CONFIRMER pour acheter le jeu " + inappproduct.priceString,"Click CONFIRM to buy the game for " + inappproduct.priceString,Color.white);
            break;
            
        case ITEM_ARROWS:
            addText("Choisir CONFIRMER pour acheter " + inappproduct.amount + " flèches pour " + inappproduct.priceString,"Click CONFIRM to buy " + inappproduct.amount + " arrows for " + inappproduct.priceString,Color.white);
            break;
            
        case ITEM_SHIELD:
            addText("Choisir CONFIRMER pour acheter votre bouclier " + inappproduct.priceString,"Click CONFIRM to buy your shield for " + inappproduct.priceString,Color.white);
            break;
        }
        
        if (addButton("CONFIRMER\n[EN:CONFIRM]")) {
            GotoPage(ePage.eSend);
        }
        
        if (PXInapp.getPaymentAskforSmsCode()==1) {
            addText("\nSi vous avez reçu un SMS avec le code d'activation choisir ENTRER CODE","If you have received an SMS with the activation code select ENTER CODE",Color.white);
            if (addButton("ENTRER CODE\n[EN:ENTER CODE]")) {
                GotoPage(ePage.eCode);
            }
        }
        
        if (addButton("RETOUR\n[EN:BACK]")) {
            ReturnToMenu();
        }
	}
	
	/// <summary>
	/// Opens the numeric keyboard once on entry. Once the keyboard reports done, the typed text is
	/// checked, and a result of zero or more moves to ePaymentOk.
	/// </summary>
	void PageCode() {
        if (!binit) {
            ret = 0;
            keyboard = TouchScreenKeyboard.Open(string.Empty,TouchScreenKeyboardType.NumberPad);
			binit = true;
        }
        
        if (keyboard.done) {
            code = keyboard.text;
            ret = PXInapp.checkPaymentCode(code);
            if (ret>=0) {
                GotoPage(ePage.ePaymentOk);
            }
        }
        
		// After a rejected code, the error and a button to reopen the keyboard are shown.
		// Reopening assigns a new keyboard whose done flag starts false.
		if (ret<0) {
        	addText("Le code " + code + " est incorrect.","The code " + code + " is invalid.",Color.red);
        	GUI.color = Color.white;
        	if (addButton("ENTRER CODE\n[EN:ENTER CODE]")) {
            	keyboard = TouchScreenKeyboard.Open(string.Empty,TouchScreenKeyboardType.NumberPad);
        	}
        }
        
        addText("Si vous avez reçu un code d'activation par SMS entrez le.","If you have received an activation code by SMS, enter it.",Color.white);
        
		if (addButton("MENU\n[EN:MENU]")) {
            ReturnToMenu();
        }
	}
	
	void PagePaymentInProgress() {
        if (!binit) {
            binit = true;
        }
        addText("Un paiment est déjà en cours...","A purchase is already in progress...\n",Color.white);
        
        if (addButton("MENU\n[EN:MENU]")) {
            ReturnToMenu();
        }
	}
    
	/// <summary>
	/// curitem is the item the user chose or, after onPayment, the paid product's id, so the
	/// message matches what was last set.
	/// </summary>
	void PagePaymentOk() {
		if (!binit) {
			inappproduct = PXInapp.getInappProduct(curitem);
			if (inappproduct==null) {
				return;
			}
			binit = true;
		}

        switch (curitem) {
        case ITEM_UNLOCK:
            addText("Le paiement est accepté\n Vous venez d'obtenir votre jeu!","Payment is accepted\nYou now have access to the full game!",Color.white);
            break;
            
        case ITEM_ARROWS:
            addText("Le paiement est accepté\n Vous venez d'obtenir " + inappproduct.amount + " flèches supplémentaire","Payment is accepted\nYou now have " + inappproduct.amount + " additionnal arrows",Color.white);
            break;
            
        case ITEM_SHIELD:
            addText("Le paiement est accepté\n Vous venez d'obtenir votre bouclier","Payment is accepted\nYou now have your shield",Color.white);
            break;
        }
        
        if (addButton("MENU\n[EN:MENU]")) {
            ReturnToMenu();
        }
	}
    
	/// <summary>
	/// Setup runs once. A status of -1 moves to the in-progress page, and a status equal to curitem
	/// moves to the success page. A negative initiatePayment result moves to the failure page.
	/// Otherwise the page waits here until onPayment changes it.
	/// </summary>
	void PageSend() {
		if (!binit) {
			if (PXInapp.checkPayment(curitem)==-1) {
				GotoPage(ePage.ePaymentInProgress);
				return;
			}
			
			if (PXInapp.checkPayment(curitem)==curitem) {
				GotoPage(ePage.ePaymentOk);
				return;
			}
			
			if (PXInapp.initiatePayment(curitem)<0) {
				GotoPage(ePage.eSendImpossible);
				return;
			}
			
			binit = true;
		}
        
		addText("La demande de paiement est en cours,\n veuillez patienter quelques secondes...","Payment in progress,\n please wait a few seconds...",Color.white);

		// Going back leaves the request running, and onPayment always calls GotoPage, so a later
		// result still replaces whatever page is showing.
		if (addButton("RETOUR\n[EN:BACK]")) {
			ReturnToMenu();
		}
	}
	
	void PageSendImpossible() {
		if (!binit) {
			inappproduct = PXInapp.getInappProduct(curitem);
			if (inappproduct==null) {
				return;
            }
			binit = true;
        }
		
		switch (curitem) {
		case ITEM_UNLOCK:
			addText("Le paiement du jeu n'a pu se faire correctement!","The purchase failed !",Color.red);
			break;
			
		case ITEM_ARROWS:
			addText("Le paiement des " + inappproduct.amount + " flèches n'a pu se faire correctement!","The purchase of " + inappproduct.amount + " arrows failed !",Color.red);
			break;
			
		case ITEM_SHIELD:
			addText("Le paiement de votre bouclier n'a pu se faire correctement!","The purchase of your shield failed !",Color.red);
			break;
		}
		
        addText("Peut-être étiez vous hors couverture ?","Maybe you had no signal ?",Color.red);
        addText("\n\nVous pouvez réessayer maintenant ou plus tard en renouvelant\n votre achat sur le menu principal.\n","You can retry now or later by reinitiating your purchase\n on the main menu.",Color.white);
        
		if (addButton("MENU\n[EN:MENU]")) {
			ReturnToMenu();
		}
	}
    
    /// <summary>
    /// Within this code, reached only from onPayment with result -5.
    /// </summary>
    void PageInsufficientCredit() {
        addText("Vous n'avez pas assez de crédit pour poursuivre votre achat.","You do not have enough credit to continue your purchase.",Color.red);
        
        if (addButton("MENU\n[EN:MENU]")) {
            ReturnToMenu();
        }
    }
    
    /// <summary>
    /// Shown for any negative onPayment result other than -3, -4 and -5, and for a success whose
    /// product id matches none of the three items.
    /// </summary>
    void PageUnknown() {
        addText("L'achat n'a pu se faire correctement!","The purchase failed !",Color.red);
        
        if (addButton("MENU\n[EN:MENU]")) {
            ReturnToMenu();
        }
    }

	/// <summary>
	/// Called by PXInapp with the product and a result code. A negative code chooses a failure
	/// page; otherwise curitem takes the product's id. Only arrows are counted locally: the amount
	/// is added, a negative clearPayment result is only logged, and the new total is saved at once
	/// so it survives a restart. Unlock and shield keep no local record and are read back through
	/// checkPayment.
	/// </summary>
	public void onPayment(PXInappProduct inappProduct,int result) {
        if (result<0) {
            switch (result) {
		    case -3:
			    GotoPage(ePage.eSendImpossible);
			    break;
			
		    case -4:
			    GotoPage(ePage.eBuyWithCode);
			    break;
			
        	case -5:
        		GotoPage(ePage.eInsufficientCredit);
        		break;

		    default:
                GotoPage(ePage.eUnknown);
			    break;
		    }
        }
		else {
			curitem = inappProduct.id;
			switch (curitem) {
			case ITEM_UNLOCK:
				GotoPage(ePage.ePaymentOk);
                break;
                
            case ITEM_ARROWS:
                // For example, with 5 saved arrows and a product amount of 10, 15 is stored under
                // "arrow".
                arrowcount += inappProduct.amount;
                int clear = PXInapp.clearPayment(curitem);
                if (clear<0) {
                    Debug.LogWarning("Alert clearPayment:" + clear);
                }
                PlayerPrefs.SetInt("arrow",arrowcount);
                PlayerPrefs.Save();
                GotoPage(ePage.ePaymentOk);
				break;

			case ITEM_SHIELD:
				GotoPage(ePage.ePaymentOk);
                break;

			default:
                GotoPage(ePage.eUnknown);
				break;
			}
		}
	}
    
    /// <summary>
    /// Ends the PXInapp session created in Start.
    /// </summary>
    void OnApplicationQuit() { 
        PXInapp.destroy();
    }
    
 	/// <summary>
 	/// Only regaining focus calls resume; losing focus does nothing.
 	/// </summary>
 	void OnApplicationFocus(bool focusStatus) {
		if (focusStatus) {
			PXInapp.resume();
		}
	}

}
