/*
 * Fills one shop slot from a ShopItemSO and a wallet, showing the price in red and disabling the
 * button when coins fall short, or showing a sold-out look. A button click does not go through
 * ShopManager; it resumes time, saves the wallet and loads the "Game" scene through GameUI.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopSlotUI : MonoBehaviour
{
    [SerializeField] private ShopItemSO _itemData;
    [SerializeField] private TextMeshProUGUI _nameText;
    [SerializeField] private TextMeshProUGUI _descText;
    [SerializeField] private TextMeshProUGUI _priceText;
    [SerializeField] private Image _iconImage;
    [SerializeField] private Button _button;
    private GameUI _ui;
    private ShopManager _manager; 
    private PlayerWallet _wallet;

    private void Awake()
    {
        // Scene lookups in Awake give the slot references before SetUp runs; SetUp later replaces
        // the manager with the one passed in.
        if (_button == null) _button = GetComponent<Button>();
        _manager = FindAnyObjectByType<ShopManager>();
        _ui = FindAnyObjectByType<GameUI>();
    }
    private void OnEnable()
    {
        // Added on every enable and removed on disable, so re-enabling the slot adds it once.
        _button.onClick.AddListener(OnBuyButtonClick);
    }
    private void OnDisable()
    {
        _button.onClick.RemoveListener(OnBuyButtonClick);
    }
    public void SetUp(ShopItemSO item, ShopManager manager, PlayerWallet wallet)
    {
        _itemData = item;
        _manager = manager;
        _wallet = wallet; 

        _nameText.text = item.itemName;
        _descText.text = item.description;
        print("wallet - " + (_wallet != null ? _wallet.coinsCollected.ToString() : "null") + ", price - " + item.price);
        // A null wallet skips this check, so the button stays enabled.
        if (_wallet != null && _wallet.coinsCollected < item.price)
        {
            _priceText.text = item.price.ToString();
            _priceText.color = Color.red;
            _button.interactable = false; 
        }
        else
        {
            _priceText.text = item.price.ToString();
            _priceText.color = Color.white;
            _button.interactable = true;
        }
    }
    public void SetSoldOutState()
    {
        _nameText.text = "max";
        _descText.text = "done"; 
        _priceText.text = "sold"; 
        _priceText.color = Color.yellow;

        if (_iconImage != null)
            _iconImage.color = new Color(1, 1, 1, 0.5f);

        _button.interactable = false;
    }
    /// <summary>
    /// Depends on SetUp having set a wallet and on Awake having found a GameUI in the scene.
    /// </summary>
    public void OnBuyButtonClick()
    {
        Time.timeScale = 1f;
        _wallet.SaveData();
        _ui.LoadLevel("Game");
    }
}
