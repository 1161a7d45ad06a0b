// The start plays the Unity engine's part for the scripts in src/: it holds what the scene and asset files would hold
// (assets, prefabs, the scenes "Game" and "Menu", wired as a scene file wires them) and turns host commands into
// frames, key presses, pointer events and the player's sword strike, on the engine stand-in in stubs/UnityEngine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Built once by the top-level loop, which hands it every input line through Run. The constructor
/// registers assets, prefabs and two scene builders with Host, and the builders wire what they make
/// from the shared objects held here.
/// </summary>
public class Session
{
    /// <summary>
    /// Status and Stats are single shared assets. Every build of either scene wires these same
    /// objects into its scripts, so their values carry from one scene load to the next.
    /// </summary>
    public readonly GameStatus Status;
    public readonly HeroStats Stats;
    /// <summary>
    /// Filled by Item in the constructor, in call order: Damage, HP, Speed, Shield, Berserk, Clone,
    /// Gigantism, Separation.
    /// </summary>
    public readonly List<ShopItemSO> Items = new List<ShopItemSO>();
    /// <summary>
    /// Holds six entries, the items other than Clone and Gigantism, in Items order. BuildMenu
    /// places them by index, so the count may not exceed its six places.
    /// </summary>
    public readonly List<NodeInfo> Nodes = new List<NodeInfo>();

    private readonly GameObject enemy, fastEnemy, fatEnemy, miniSword, connection;

    public Session(string prefsFile = null)
    {
        // Everything below registers objects, assets and scenes with Host, so the reset comes
        // ahead of all of it.
        Host.Reset(prefsFile);
        // A fixed seed, so the same commands give the same random draws on every run.
        UnityEngine.Random.InitState(1);
        Status = Host.Load(new GameStatus(), "GameStatus");
        Stats = Host.Load(new HeroStats(), "HeroStats");
        // The arguments are the effect, the key it is loaded under, the shown name, the
        // description, the price and the highest level. Damage costs 3 and goes to level 3;
        // Berserk costs 8 and has one level.
        Item(new DamageUpgrade(), "Damage", "Sharp blade", "+5 damage", 3, 3);
        Item(new HPUpgrade(), "HP", "Thick skin", "+10 HP", 3, 3);
        Item(new SpeedUpgrade { speedMultiplier = 1.5f }, "Speed", "Quick hands", "Strikes half as fast again", 4, 3);
        Item(new ShieldUpgrade { extraAmount = 1, extraSpeed = 0.2f, extraRecovery = 0.5f }, "Shield", "Shield", "+1 shield that returns sooner", 5, 3);
        Item(new BerserkUpgrade(), "Berserk", "Berserk", "Double damage", 8, 1);
        Item(new CloneUpgrade(), "Clone", "Clone", "A sword clone fights beside you", 10, 1);
        Item(new GigantismUpgrade(), "Gigantism", "Gigantism", "+10 damage, strikes half as fast", 8, 1);
        Item(new SeparationUpgrade(), "Separation", "Separation", "Sword kills send out four mini swords", 6, 1);
        // Each node's base price is one below its item's price, so Damage's node has base price 2.
        // SkillNode.OnNodeClick then sets the price to basePrice times the new level plus one: 4
        // after the first purchase, 6 after the second.
        foreach (ShopItemSO item in Items.Where(i => i.itemName != "Clone" && i.itemName != "Gigantism"))
        {
            Nodes.Add(Host.Load(new NodeInfo { itemName = item.itemName, description = item.description, basePrice = item.price - 1, maxLevel = item.maxLevel, upgradeEffect = item.upgradeEffect }, item.upgradeEffect.name + "Node"));
        }

        // Arguments are speed and attack damage: the plain enemy 2 and 5, the fast one 3.5 and 5,
        // the fat one 1 and 15.
        enemy = Enemy("Enemy", 2f, 5f);
        fastEnemy = Enemy("FastEnemy", 3.5f, 5f);
        fatEnemy = Enemy("FatEnemy", 1f, 15f);
        miniSword = Host.Prefab(new GameObject("MiniSword", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(MiniSword)));
        // The connection line is 4 high. Its Image goes into NodeConnection.lineImage before the
        // object becomes a prefab, and BuildMenu hands its NodeConnection to SkillTreeBuilder.
        connection = Make("Connection", null, 0, 0, 0, 4);
        Add<NodeConnection>(connection, "lineImage", connection.AddComponent<Image>());
        Host.Prefab(connection);
        GameObject popup = Make("DamagePopup", null);
        Add<DamagePopup>(popup, "_text", popup.AddComponent<TextMeshProUGUI>());
        GameObject assets = new GameObject("[GameAssets]");
        Add<GameAssets>(assets, "pfDamagePopup", Host.Prefab(popup).transform);
        Host.AddResource("[GameAssets]", Host.Prefab(assets));
        // Registered as builder methods, so nothing of either scene is made in the constructor.
        Host.AddScene("Game", BuildGame);
        Host.AddScene("Menu", BuildMenu);
    }

    // One host command, as the README lists them; a line it can't read is reported and skipped.
    public void Run(string line)
    {
        // Words are split on spaces with empty ones dropped. A blank line, or one whose first word
        // starts with #, does nothing and counts as read.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length > 0 && !w[0].StartsWith("#") && !Do(w)) Console.WriteLine("Cannot read: " + line);
    }

    private bool Do(string[] w)
    {
        // Numeric arguments from the third word on, with NaN where a word is no number: "drag
        // Slot1 10 -5" gives 10 and -5.
        float[] n = w.Skip(2).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        // The second word names a live object. Among several of the same name, the first in
        // Host.Live wins; no match leaves target null.
        GameObject target = w.Length > 1 ? Host.Live.FirstOrDefault(o => o.name == w[1]) : null;
        PointerEventData data = new PointerEventData { pointerCurrentRaycast = new RaycastResult { gameObject = target } };
        // Verb and argument count form one key, so "hit Enemy 5 1" selects "hit 3". A command with
        // the wrong count matches no case and is reported.
        switch (w[0] + " " + (w.Length - 1))
        {
            case "look 0":
                Console.Write(Host.Look());
                return true;
            case "scene 1":
                if (w[1] != "Game" && w[1] != "Menu") return false;
                Host.LoadScene(w[1]);
                Host.Frame();
                return true;
            case "wait 1":
                if (!float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return false;
                Host.Run(seconds);
                return true;
            case "key 1":
                if (!Enum.TryParse(w[1], out KeyCode key)) return false;
                Host.Press(key);
                // Input.GetKeyDown answers from Host.keys, so scripts can see the press in the
                // frame run right after it.
                Host.Frame();
                return true;
            case "hit 3":
                // Only a live object of that name tagged Enemy is hit: "hit Enemy 5 1" calls
                // TakeDMG(5, 1). A second number that is fractional or NaN is refused, since NaN
                // never equals anything.
                GameObject foe = Host.Live.FirstOrDefault(o => o.name == w[1] && o.CompareTag("Enemy"));
                if (foe == null || float.IsNaN(n[0]) || n[1] != (int)n[1]) return false;
                foe.GetComponent<EnemyHealth>().TakeDMG(n[0], (int)n[1]);
                return true;
            case "click 1":
                Button button = target?.GetComponent<Button>();
                // An interactable Button fires its onClick. A non-interactable one only prints a
                // notice, yet the command still counts as read.
                if (button != null && button.interactable) button.onClick.Invoke();
                else if (button != null) Console.WriteLine(w[1] + " is not clickable");
                // Click handlers run after the Button, whether or not the target had one. The
                // result is false only when no object was found.
                return target != null && Point<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            case "enter 1":
                return Point<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            case "exit 1":
                // On exit the pointer is over nothing, so the raycast object is cleared before the
                // handlers see it.
                data.pointerCurrentRaycast.gameObject = null;
                return Point<IPointerExitHandler>(target, h => h.OnPointerExit(data));
            case "down 1":
                return Point<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            case "up 1":
                return Point<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            case "drag 3":
                data.delta = new Vector2(n[0], n[1]);
                // The sum is NaN if either number is, so one check covers both.
                return !float.IsNaN(n[0] + n[1]) && Point<IDragHandler>(target, h => h.OnDrag(data));
            case "scroll 2":
                data.scrollDelta = new Vector2(0, n[0]);
                return !float.IsNaN(n[0]) && Point<IScrollHandler>(target, h => h.OnScroll(data));
        }
        return false;
    }

    /// <summary>
    /// Calls every component of the target that implements T, in component order. A target with
    /// none of them still returns true; only a missing target gives false.
    /// </summary>
    private static bool Point<T>(GameObject target, Action<T> handle)
    {
        if (target == null) return false;
        foreach (T handler in target.GetComponents<T>()) handle(handler);
        return true;
    }

    /// <summary>
    /// Builds the Game scene's objects and wires their serialized fields. Wallet and Upgrades are
    /// made anew for each build, while Status, Stats and Items come from this Session.
    /// </summary>
    private void BuildGame()
    {
        PlayerWallet wallet = Add<PlayerWallet>(new GameObject("Wallet"));
        PlayerUpgradeHandler upgrades = Add<PlayerUpgradeHandler>(new GameObject("Upgrades"), "_stats", Stats, "allAvailableInGame", Items.ToList());
        Add<ParticleCoin>(new GameObject("Coins"), "_wallet", wallet);

        GameObject canvas = Make("Canvas", null, 0, 0, 1920, 1080);
        GameObject instructions = Make("Instructions", canvas.transform);
        Text("Text", instructions.transform, "Strike the enemies before they reach the figure. Esc: instructions, R: give up.");
        instructions.SetActive(false);

        GameObject owner = new GameObject("Owner", typeof(SpriteRenderer), typeof(CircleCollider2D));
        OwnerHealth health = owner.AddComponent<OwnerHealth>();
        List<ShieldMovement> shields = new List<ShieldMovement>();
        // Six shield places are made whatever the shield level. ShieldMovement.Setup switches each
        // one off, and TurnOn brings it back at its place round the owner.
        for (int i = 0; i < 6; i++)
        {
            GameObject shield = new GameObject("Shield" + i, typeof(SpriteRenderer), typeof(CircleCollider2D));
            shield.transform.SetParent(owner.transform, false);
            shields.Add(Add<ShieldMovement>(shield, "_owner", health, "_stats", Stats));
        }
        GameObject swordClone = new GameObject("SwordClone", typeof(SpriteRenderer));
        swordClone.transform.SetParent(owner.transform, false);
        swordClone.SetActive(false);
        Set(health, "_status", Status, "_stats", Stats, "_instructionsScreen", instructions, "swordClone", swordClone, "shields", shields, "afterDMGColor", Color.red);

        Add<EnemySpawner>(new GameObject("Spawner"), "center", owner.transform, "_stats", Stats, "enemyPrefab", enemy, "enemyFastPrefab", fastEnemy, "enemyFatPrefab", fatEnemy);
        Add<MiniSwordSpawner>(new GameObject("MiniSwords"), "miniSwordPrefab", miniSword, "_stats", Stats);

        GameObject timerObject = new GameObject("Timer");
        // The timer starts at 300 seconds. Each part below gets its own Animator, wired to the
        // field "anim" plus the part's name, such as animRune2.
        GameTimer timer = Add<GameTimer>(timerObject, "_status", Status, "_timeRemaining", 300f);
        foreach (string part in new[] { "Rune2", "Rune3", "Rune4", "Head", "LHand", "RHand" })
        {
            GameObject stage = new GameObject(part, typeof(SpriteRenderer));
            stage.transform.SetParent(timerObject.transform, false);
            Set(timer, "anim" + part, stage.AddComponent<Animator>());
        }
        GameObject breath = new GameObject("Breath");
        breath.transform.SetParent(timerObject.transform, false);
        Set(timer, "breathSounds", breath.AddComponent<AudioSource>());

        GameUI ui = canvas.AddComponent<GameUI>();
        GameObject shop = Make("Shop", canvas.transform);
        GameObject managers = new GameObject("ShopManager");
        ShopManager shopManager = managers.AddComponent<ShopManager>();
        UpgradeUIController controller = managers.AddComponent<UpgradeUIController>();
        List<ShopSlotUI> slots = new List<ShopSlotUI>();
        for (int i = 0; i < 3; i++)
        {
            // Three shop slots at x -300, 0 and 300 (300 * i - 300). Each is a Button whose click
            // calls the slot's OnBuyButtonClick.
            GameObject slotObject = Make("Slot" + (i + 1), shop.transform, 300 * i - 300, 0);
            Button slotButton = slotObject.AddComponent<Button>();
            ShopSlotUI slot = Add<ShopSlotUI>(slotObject, "_nameText", Text("Name", slotObject.transform, ""), "_descText", Text("Description", slotObject.transform, ""), "_priceText", Text("Price", slotObject.transform, ""), "_iconImage", Make("Icon", slotObject.transform).AddComponent<Image>());
            slotButton.onClick.AddPersistentListener(slot.OnBuyButtonClick);
            slots.Add(slot);
        }
        Button("CloseShop", shop.transform, shopManager.CloseShop);
        Set(shopManager, "_wallet", wallet, "_playerUpgradeHandler", upgrades, "_shopUI", shop, "_uiController", controller);
        Set(controller, "_playerHandler", upgrades, "_shopManager", shopManager, "_panel", shop, "wallet", wallet, "_spawnedSlots", slots);

        GameObject endScreen = Make("EndScreen", canvas.transform);
        GameObject winScreen = Make("WinScreen", canvas.transform);
        // Both end screens get buttons of the same three names, so a click command by name acts on
        // whichever of them Host.Live lists first.
        foreach (GameObject screen in new[] { endScreen, winScreen })
        {
            Button("Restart", screen.transform, () => ui.LoadLevel("Game"));
            Button("Menu", screen.transform, () => ui.LoadLevel("Menu"));
            Button("OpenShop", screen.transform, shopManager.OpenShop);
            screen.SetActive(false);
        }
        Button("CloseInstructions", instructions.transform, ui.CloseInstructions);
        Set(ui, "_status", Status, "_timer", timer, "_timerText", Text("TimerText", canvas.transform, ""), "_statusText", Text("StatusText", canvas.transform, ""), "_endScreen", endScreen, "_winScreen", winScreen, "_instructionsScreen", instructions);
    }

    /// <summary>
    /// Builds the Menu scene: the skill tree with pan and zoom, its nodes and the purchase popup.
    /// Like BuildGame, it makes its own Wallet and Upgrades.
    /// </summary>
    private void BuildMenu()
    {
        PlayerWallet wallet = Add<PlayerWallet>(new GameObject("Wallet"));
        PlayerUpgradeHandler upgrades = Add<PlayerUpgradeHandler>(new GameObject("Upgrades"), "_stats", Stats, "allAvailableInGame", Items.ToList());

        GameObject canvas = Make("Canvas", null, 0, 0, 1920, 1080);
        GameObject tree = Make("Tree", canvas.transform, 0, 0, 1920, 1080);
        GameObject content = Make("Content", tree.transform, 0, -200);
        Add<SkillTreePanZoom>(tree, "content", content.transform);
        GameObject connections = Make("Connections", content.transform);
        Add<SkillTreeBuilder>(content, "connectionPrefab", connection.GetComponent<NodeConnection>(), "connectionsRoot", connections.transform);
        Vector2[] places = { new Vector2(0, 0), new Vector2(-200, 150), new Vector2(0, 150), new Vector2(200, 150), new Vector2(-200, 300), new Vector2(200, 300) };
        // parents[i] is the index of node i's parent, with -1 for the root. With Nodes in order
        // Damage, HP, Speed, Shield, Berserk, Separation, Damage is the root at (0, 0), HP, Speed
        // and Shield hang from it, Berserk hangs from HP and Separation from Shield.
        int[] parents = { -1, 0, 0, 0, 1, 3 };
        List<SkillNode> nodes = new List<SkillNode>();
        for (int i = 0; i < Nodes.Count; i++)
        {
            GameObject node = Make(Nodes[i].name, content.transform, places[i].x, places[i].y, 80, 80);
            node.AddComponent<Image>();
            node.AddComponent<UIButtonAnimationTree>();
            // Every parent has a lower index than its child, so nodes[parents[i]] is already in
            // the list when node i is built.
            nodes.Add(Add<SkillNode>(node, "_info", Nodes[i], "parentNode", parents[i] < 0 ? null : nodes[parents[i]], "_wallet", wallet, "_upgradeHandler", upgrades));
        }

        GameObject overlay = Make("Overlay", canvas.transform, 0, 0, 1920, 1080);
        GameObject popup = Make("Popup", canvas.transform, 0, 0, 300, 200);
        InformationPanelUI panel = popup.AddComponent<InformationPanelUI>();
        popup.AddComponent<PopupBlocker>();
        Add<Overlay>(overlay, "popup", panel);
        Button buy = Button("Buy", popup.transform, panel.TryToPurchase);
        buy.gameObject.AddComponent<UIButtonAnimation>();
        Set(panel, "popupTransform", popup.transform, "contentRoot", canvas.transform, "canvasRect", canvas.transform, "canvasGroup", popup.AddComponent<CanvasGroup>(),
            "effectName", Text("Name", popup.transform, ""), "effectDescription", Text("Description", popup.transform, ""), "effectCost", Text("Cost", popup.transform, ""));
    }

    private void Item(UpgradeEffect effect, string name, string itemName, string description, int price, int maxLevel)
    {
        // The effect is loaded under the bare key and the item under the key plus "Item", so
        // Damage's effect and item are stored as Damage and DamageItem.
        ShopItemSO item = new ShopItemSO { itemName = itemName, description = description, price = price, maxLevel = maxLevel, upgradeEffect = Host.Load(effect, name) };
        Items.Add(Host.Load(item, name + "Item"));
    }

    /// <summary>
    /// Builds an enemy prefab: a root tagged Enemy holding the collider, movement and health, and a
    /// Body child with sprite, animator and EnemyDeath.
    /// </summary>
    private static GameObject Enemy(string name, float speed, float attack)
    {
        GameObject root = new GameObject(name, typeof(CircleCollider2D)) { tag = "Enemy" };
        GameObject body = new GameObject("Body", typeof(SpriteRenderer), typeof(Animator));
        body.transform.SetParent(root.transform, false);
        Animator anim = body.GetComponent<Animator>();
        // Setting any of the three death bools on the stub Animator sends "Death" to the Body's
        // scripts 0.5 seconds later, which reaches EnemyDeath there.
        foreach (string death in new[] { EnemyHealth.DEATH, EnemyHealth.LDEATH, EnemyHealth.RDEATH }) anim.events.Add((death, "Death", 0.5f));
        Add<EnemyDeath>(body, "mainObj", root);
        Add<EnemyMovement>(root, "speed", speed, "attackDMG", attack);
        Add<EnemyHealth>(root, "spr", body.GetComponent<SpriteRenderer>(), "anim", anim, "afterDMGColor", Color.red);
        return Host.Prefab(root);
    }

    /// <summary>
    /// A UI object with a RectTransform, placed relative to its parent's centre and sized 100 by 40
    /// unless sizes are given.
    /// </summary>
    private static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 40)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    private static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        TextMeshProUGUI label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    private static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddPersistentListener(onClick);
        return button;
    }

    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        return Set(go.AddComponent<T>(), fields);
    }

    // Sets serialized fields by name, as a scene file does.
    private static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Names and values alternate in fields. The lookup is on the static type T, so a
            // misspelt name, or a private field declared in a base class, gives null and the next
            // line throws. An odd count runs past the end of fields.
            FieldInfo field = typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(target, fields[i + 1]);
        }
        return target;
    }
}
