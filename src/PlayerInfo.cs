/*
 * Holds the player's profile as one lazily created instance, which XmlSerializer writes to and
 * reads from an XML file. Its properties cover money, lives, campaign progress, unlocked modes,
 * skins, tutorials, achievements and the saved bonus stock; several setters also raise events or
 * call the menu and analytics. On first run, init applies defaults, builds the level, achievement
 * and tutorial lists, and saves. The static isRestart flag lets a failed load rebuild the profile
 * and holds back intermediate saves until Save clears it. Save writes nothing while no level list
 * exists, unless a restart is pending.
 */
#define FACEBOOK_AVAILABLE
using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
/// <summary>
/// класс для описания информации о игроке
/// </summary>
public class PlayerInfo {
    /// <summary>
    /// Static flag read by ApplyDefault, init, ChangeSkin and Save. While it is true, ApplyDefault
    /// reissues the bonus list, init and ChangeSkin skip saving, and Save writes even without
    /// levels. Each Save that gets past its guard clears it.
    /// </summary>
    public static bool isRestart = false;
    /// <summary>
    /// Runs for every new instance, including the one XmlSerializer creates while loading, so the
    /// shop goods and product identifiers are rebuilt in code rather than read from the file.
    /// </summary>
    public PlayerInfo() {
        initSuperShopEvviDor();
        initProductsEvviDor();
        friends = new List<FriendInfo>();
    }

    public event UpdateHandler coinEvent;
    public delegate void UpdateHandler();

    public event Action<PlayerInfo> musicEvent;
    public event Action<PlayerInfo> hpEvent;
    public event UpdateHandler skinEvent;
    public event UpdateHandler faceboolEvent;
    public event UpdateHandler gamecenterEvent;

    #region SERIALIZED_FIELDS

    private static PlayerInfo _instance;

    [XmlIgnore]
    public static PlayerInfo instance {
        // Lazily creates the single profile. If the file exists but fails to load, a fresh profile
        // with the defaults a restart applies is saved in its place.
        get {
            if(_instance == null) {
                if (File.Exists(FilePath))
                {
                    try
                    {
                        _instance = Load();
                    }
                    catch (Exception)
                    {
                        isRestart = true;
                        _instance = new PlayerInfo();
                        _instance.init();
                        // init does not save while isRestart is set, so this call writes the
                        // rebuilt profile and clears the flag.
                        _instance.Save();
                    }
                }
                else
                {
                    // No file yet: init applies the defaults and saves, because isRestart is false
                    // here.
                    _instance = new PlayerInfo();
                    _instance.init();
                }
            }
            return _instance;
        }

    }

    /// <summary>
    /// Every assignment, including those made while loading and during init, notifies hpEvent
    /// listeners and tells analytics whether the lives have run out.
    /// </summary>
    public int globalHp {
        get {
            return _globalHP;
        }
        set {
            _globalHP = value;
            hpUpdate();
            
            if(_globalHP <= 0)
            {
                Analytics.SendCampaignFailed();
            }
            else
            {
                Analytics.ResetCampaignFailed();
            }
                
        }
    }

    private int _globalHP;

    public int coin {
        get {
            return _coin;
        }
        set {
            _coin = value;
            coinUpdate();
        }
    }
    public void coinUpdate() {
        if(coinEvent != null) {
            coinEvent();
        }
    }
    public void hpUpdate() {
        if(hpEvent != null) {
            hpEvent(this);
        }
    }
    int _coin;

    public int currentLevel {
        get {
            return _currentLevel;
        }
        set {
            _currentLevel = value;
        }
    }
    int _currentLevel;

    /// <summary>
    /// Zone follows the last completed level: 10 to 19 sets zone 2, and 20 or more sets zone 3, so
    /// 25 gives 3. Lower values leave zone as it was. A value of exactly 29 completes the campaign,
    /// which opens the other modes.
    /// </summary>
    public int lastComplete {
        get {
            return _lastComplete;
        }
        set {
            if(value >= 20) {
                zone = 3;
            }
            else if(value >= 10) {
                zone = 2;
            }

            if (value == 29)
            {
                IsCompleteCampaign = true;
            }

            _lastComplete = value;
        }
    }
    int _lastComplete;

    public int zone {
        get {
            return _zone;
        }
        set {
            _zone = value;
        }
    }
    int _zone;

    /// <summary>
    /// Only a higher score is kept, and the best it replaces moves to prevSurviveScore. With 120
    /// stored, setting 150 makes prevSurviveScore 120, while setting 100 changes nothing.
    /// </summary>
    [XmlAttribute]
    public int surviveScore {
        get {
            return _surviveScore;
        }
        set {
            if(value > _surviveScore) {
                prevSurviveScore = _surviveScore;
                _surviveScore = value;
            }
        }
    }
    int _surviveScore;

    /// <summary>
    /// Also keeps only a higher value, but unlike surviveScore it records no previous best.
    /// </summary>
    public int randomScore {
        get {
            return _randomScore;
        }
        set {
            if(value > _randomScore) {
                _randomScore = value;
            }
        }
    }
    int _randomScore;

    public SkinType currentSkin {
        get {
            return _currentSkin;
        }
        set {
            _currentSkin = value;
            skinUpdate();
        }
    }
    SkinType _currentSkin;

    /// <summary>
    /// Setting true opens the puzzle, random and survival modes. Setting false closes none of them.
    /// </summary>
    public bool IsCompleteCampaign {
        get {
            return _isCompleteCampaign;
        }
        set {
            _isCompleteCampaign = value;
            if(_isCompleteCampaign) {
                IsOpenPuzzle = true;
                IsOpenRandom = true;
                IsOpenSurvival = true;
            }
        }
    }
    bool _isCompleteCampaign;

    [XmlAttribute]
    public bool IsOpenPuzzle {
        get {
            return _isOpenPuzzle;
        }
        set {
            _isOpenPuzzle = value;
        }
    }
    [XmlAttribute]
    private bool _isOpenPuzzle;

    public bool IsOpenRandom {
        get {
            return _isOpenRandom;
        }
        // The menu is told to enable or disable random mode, but not while the profile is being
        // read (the menu would read the profile again). Analytics fires only when it is opened.
        set {
            _isOpenRandom = value;

            if(MenuController.Instance && _instance != null) {
                MenuController.Instance.RandomModeEnable(value);
            }

            if(_isOpenRandom) {
                Analytics.SendRandomLevelOpened(_isCompleteCampaign);
            }
        }
    }
    bool _isOpenRandom;

    public bool IsOpenSurvival {
        get {
            return _isOpenSurvival;
        }
        // Same as IsOpenRandom: the menu follows the value, and analytics fires only when survival
        // is opened.
        set {
            _isOpenSurvival = value;

            if(MenuController.Instance && _instance != null) {
                MenuController.Instance.SurvivalModeEnable(value);
            }

            if(_isOpenSurvival) {
                Analytics.SendSurvivalLevelOpened(_isCompleteCampaign);
            }
        }
    }
    bool _isOpenSurvival;

    /// <summary>
    /// musicEvent passes the profile itself, so listeners read the new value from it.
    /// </summary>
    public bool isMusic {
        get {
            return _isMusic;
        }
        set {
            _isMusic = value;
            if(musicEvent != null) {
                musicEvent(this);
            }
        }
    }
    bool _isMusic;

    public bool isSound { get; set; }

    public bool isComixShown { get; set; }

    public int bestScore { get; set; }

    public int prevSurviveScore { get; set; }
    int _prevSurviveScore;

    public List<Level> levels {
        get {
            return _levels;
        }
        set {
            _levels = value;
        }
    }
    List<Level> _levels;

    public List<Achievement> achievement {
        get {
            return _achievement;
        }
        set {
            _achievement = value;
        }
    }
    List<Achievement> _achievement;

    public  List<GlobalBonus> Bonuses {
        get {
            return _bonuses;
        }
        set {
            _bonuses = value;
        }
    }
    List<GlobalBonus> _bonuses;
    /// <summary>
    /// Скины, которые открыты у данного персонажа
    /// </summary>
    public List<SkinType> Skins {
        get {
            return _skins;
        }
        set {
            _skins = value;
        }
    }
    List<SkinType> _skins;

    /// <summary>
    /// Not written to the file; the constructor fills it with the catalogue on every construction.
    /// </summary>
    [XmlIgnore]
    public List<SuperShopGood> Goods {
        get {
            return _goods;
        }
        set {
            _goods = value;
        }
    }
    List<SuperShopGood> _goods;

    public SerializableDictionary<TutorialType, bool> Tutorial {
        get {
            return _tutorial;
        }
        set {
            _tutorial = value;
        }
    }
    SerializableDictionary<TutorialType, bool> _tutorial; // обучения: ключ - номер обучения, значение - просмотрено ли обучение

    [XmlAttribute]
    public bool isInventory { get; set; } // открыт определённый раздел

    [XmlAttribute]
    public bool isShop { get; set; }

    [XmlAttribute]
    public bool isMap { get; set; }
    [XmlAttribute]
    public bool isReturnFromMenu { get; set; }

    [XmlAttribute]
    public GameMode gameMode { get; set; }

    string[] productsIndetifier; // идентификаторы товаров для осуществления покупки

    /// <summary>
    /// Not saved; the constructor creates it empty.
    /// </summary>
    [XmlIgnore]
    public List<FriendInfo> friends { get; private set; }

    [XmlAttribute]
    public SkinType PrevSkin;
    [XmlAttribute]
    public int PurchasedCoins;
    /// <summary>
    /// The skin actually chosen. ChangeSkin records it and ReturnRealSkin restores it after a
    /// SkinPreview.
    /// </summary>
    [XmlAttribute]
    public SkinType OriginalSkin;

    [XmlAttribute]
    public string facebookId { get; set; }
    #endregion

    List<FriendInfo> friendsScoresGamecenter;
    #region Initialisation
    /// <summary>
    /// Resets money, lives, best scores, sound, skins and mode flags to starting values, and ends
    /// by presetting bonuses. Starting coins are 50 in a paid build without money, 25 in other paid
    /// builds and 10 otherwise.
    /// </summary>
    void ApplyDefault()
    {
        Debug.Log("APPLY_DEFAULT");
        
        // ChangeSkin also sets OriginalSkin. Its save attempt does not write here: either
        // isRestart is set or the level list is not built yet.
        ChangeSkin(SkinType.eStandart);
        globalHp = 3;
        if(GameConstants.IsPaidVersion) {
            if (GameConstants.IsWithoutMoney) {
                coin = 50;
            } else {
                coin = 25;
            }            
        } else {
            coin = 10;
        }
        Debug.Log(isRestart);
        // In both paths that init takes here the list is new: a first run has none, and a restart
        // replaces it. So PresetBonuses starts from an empty stock.
        if (_bonuses == null) {
            initBonus();
        } else {
            if (isRestart) {
                Debug.Log("INIT_NEW_ITEMS");
                initBonus();
            }
        }
        // The best scores are cleared through their fields, since the setters keep only a higher
        // score.
        _surviveScore = 0;
        _randomScore = 0;
        isMusic = true;
        isSound = true;        
        IsCompleteCampaign = false;        
        initSkins();        

        // In the free build the mode flags are not set here, and IsCompleteCampaign = false above
        // does not close them either.
        if(GameConstants.IsPaidVersion) {
            IsOpenPuzzle = true;
            IsOpenSurvival = false;
            IsOpenRandom = true;
        }

        PresetBonuses();
    }
    /// <summary>
    /// Turns a new instance into a usable profile. It applies defaults on first run or after a
    /// failed load, raises lives to at least 3, resets zone and the completion marker, and always
    /// rebuilds the level and achievement lists, replacing any existing ones.
    /// </summary>
    public void init() {
        Debug.Log("INIT");
        if(!File.Exists(FilePath)) {
            Debug.Log("EXIST_PATH_APPLY_DEFAULTS");
            ApplyDefault();
        } else {
            if (isRestart) {
                Debug.Log("RESTART_APPLY_DEFAULTS");
                ApplyDefault();
            }
        }
        // Lives below 3 are raised to 3, so 1 becomes 3 while 5 is kept; the setter fires hpEvent
        // and analytics either way.
        if(globalHp <= 3) {
            globalHp = 3;
        }
        zone = 1;
        // A value of -1 leaves zone at 1, because the lastComplete setter changes zone only from
        // 10 upward.
        lastComplete = -1;
        isInventory = false;
        isMap = false;
        isShop = false;
        
        initLevel();
        initAchiev();
        if(_tutorial == null) {
            initTutorial();
        }
        if(_bonuses == null) {
            initBonus();
        }
        // During a restart the caller saves instead, and that save also clears isRestart.
        if (!isRestart)
        {
            Save();
        }
    }
    #endregion


    #region Skin
    public void skinUpdate() {
        if(skinEvent != null) {
            skinEvent();
        }
    }
    #endregion

    #region Facebook


    public void facebookFriendsUpdate() {
    }
    #endregion

    #region Gamecenter
    public void gamecenterFriendsUpdate() {
        if (gamecenterEvent != null) {
            gamecenterEvent();
        }
    }
    #endregion

    #region Level
    /// <summary>
    /// Builds 33 levels, indexes 0 to 32. Only the first is set to open; the others keep whatever
    /// state a new Level starts with.
    /// </summary>
    void initLevel() {
        
        _levels = new List<Level>();
        Level.count = 0;

        for(int i = 0; i <= 32; i++) {
            Level level = new Level();
            if(i == 0) {
                level.state = LevelState.eOpen;
            }
            _levels.Add(level);
        }
    }

    /// <summary>
    /// A linear search by levelNumber that returns null when no level matches, or at once when
    /// number is greater than the list size. The current-level helpers below use the result
    /// directly, so currentLevel must name an existing level.
    /// </summary>
    public Level GetLevel(int number) {
        Debug.Log("GET_LEVEL");
        if(number > _levels.Count) {
            return null;
        }

        foreach(Level level in _levels) {
            if(level.levelNumber == number) {
                return level;
            }
        }
        return null;
    }

    public int GetNumberOfPassedLevels() {
        int count = 0;
        foreach (Level level in _levels)
        {
            if (level.state == LevelState.ePassed)
            {
                count++;
            }
        }
        return count;
    }

    public void addScore(int count) {
        GetLevel(currentLevel).score += count;
    }

    public void setScore(int count) {
        GetLevel(currentLevel).score = count;
    }

    public void setStars(int count) {
        GetLevel(currentLevel).stars = count;
    }

    public int GetStarsForCurrentLevel() {
        return GetLevel(currentLevel).stars;
    }

    public void setTime(float count) {
        GetLevel(currentLevel).time = count;
    }

    public int getCurrentScore() {
        return GetLevel(currentLevel).score;
    }

    public float getCurrentTime() {
        return GetLevel(currentLevel).time;
    }

    public LevelState getCurrentState() {
        Debug.Log("GET_CURRENT_SATE");
        return GetLevel(currentLevel).state;
    }

    /// <summary>
    /// Adds every level score to the random and survival bests, and keeps the highest total ever
    /// seen in bestScore. Levels totalling 900 plus 50 and 100 give 1050, which replaces a stored
    /// 1000 but not a stored 1200.
    /// </summary>
    public int BestTotalScore() {
        int totalScore = 0;
        
        foreach(Level _level in levels) {
            totalScore += _level.score;
        }

        totalScore += randomScore;
        totalScore += surviveScore;

        if (totalScore > bestScore)
        {
            bestScore = totalScore;
        }

        return bestScore;
    }

    /// <summary>
    /// Unlike BestTotalScore, counts level scores only and updates nothing.
    /// </summary>
    public int TotalCampaignScore()
    {
        int totalScore = 0;

        foreach (Level _level in levels)
        {
            totalScore += _level.score;
        }
        return totalScore;
    }


    #endregion

    #region Achievement
    /// <summary>
    /// Creates the fixed list of 15 achievements, each with three thresholds. getAchievCount counts
    /// on three ranks per achievement.
    /// </summary>
    void initAchiev() {
        _achievement = new List<Achievement>();
        _achievement.Add(new Achievement(AchievementType.eHero,                 max: 30, mid: 20, min: 10));
        _achievement.Add(new Achievement(AchievementType.eDesertFox,            max: 50, mid: 30, min: 10));
        _achievement.Add(new Achievement(AchievementType.eSusanin,              max: 30, mid: 20, min: 10));
        _achievement.Add(new Achievement(AchievementType.eBomber,               max: 10, mid: 5,  min: 2));
        _achievement.Add(new Achievement(AchievementType.eSaboteur,             max: 15, mid: 10, min: 5));
        _achievement.Add(new Achievement(AchievementType.eAntiaircrafter,       max: 30, mid: 20, min: 10));
        _achievement.Add(new Achievement(AchievementType.eChemicalProtection,  max: 10, mid: 5,  min: 3));
        _achievement.Add(new Achievement(AchievementType.eProspector,           max: 250,mid: 150,min: 50));
        _achievement.Add(new Achievement(AchievementType.eIntuition,            max: 20, mid: 10, min: 3));
        _achievement.Add(new Achievement(AchievementType.eQuickSmall,           max: 15, mid: 10, min: 5));
        _achievement.Add(new Achievement(AchievementType.eAccuracy,             max: 5,  mid: 3,  min: 1));
        _achievement.Add(new Achievement(AchievementType.eCollector,            max: 30, mid: 20, min: 10));
        _achievement.Add(new Achievement(AchievementType.eFleetFooted,          max: 20, mid: 10, min: 5));
        _achievement.Add(new Achievement(AchievementType.eMiser,                max: 15, mid: 10, min: 5));
        _achievement.Add(new Achievement(AchievementType.eSkilled,              max: 999,mid: 500,min: 100));
    }

    public Achievement getAchiev(AchievementType type) {
        foreach(Achievement achiev in _achievement) {
            if(achiev.type == type) {
                return achiev;
            }
        }
        return null;
    }

    /// <summary>
    /// In campaign mode, replaying a level already passed adds no progress; in other modes progress
    /// always counts. getAchiev returns null for a type missing from the list.
    /// </summary>
    public void addAchievProgress(AchievementType type, int count) {
        if(gameMode == GameMode.eCampaign && IsLevelPassed()) {
            return;
        }

        getAchiev(type).currentValue += count;
    }

    public void setAchievProgress(AchievementType type, int count) {
        if(gameMode == GameMode.eCampaign && IsLevelPassed()) {
            return;
        }

        getAchiev(type).currentValue = count;
    }

    /// <summary>
    /// Three ranks per achievement, so 15 achievements give 45.
    /// </summary>
    public int getAchievCount() {
        return _achievement.Count * 3;
    }

    /// <summary>
    /// Counts achievements at the given rank or above, by comparing the enum values numerically.
    /// </summary>
    public int getAcievCountAtRank(AchievementState state) {
        int counter = 0;
        
        foreach(Achievement achiev in _achievement) {
            if(achiev.state >= state) {
                counter++;
            }
        }

        return counter;
    }

    /// <summary>
    /// Adds the underlying integer value of every achievement's state.
    /// </summary>
    public int getOpenAchiev() {
        int counter = 0;

        foreach(Achievement achiev in _achievement) {
            counter += (int)achiev.state;
        }

        return counter;
    }
    #endregion

    #region Bonus

    void initBonus() {
        Debug.Log("INIT_BONUSES");
        _bonuses = new List<GlobalBonus>();
    }

    /// <summary>
    /// Each call goes through AddBonus. The paid build calls it 10 times for chainsaws, 10 for
    /// grenades, 5 for health and 2 for helmets. The free build calls it 3 times for chainsaws,
    /// once for a helmet and once for health.
    /// </summary>
    void PresetBonuses() {
        Debug.Log("ADD_ITEMS");
        if (GameConstants.IsPaidVersion) {
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);

            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);

            AddBonus(BonusType.eGrenade);
            AddBonus(BonusType.eGrenade);
            AddBonus(BonusType.eGrenade);
            AddBonus(BonusType.eGrenade);
            AddBonus(BonusType.eGrenade);

            AddBonus(BonusType.eGrenade);
            AddBonus(BonusType.eGrenade);
            AddBonus(BonusType.eGrenade);
            AddBonus(BonusType.eGrenade);
            AddBonus(BonusType.eGrenade);

            AddBonus(BonusType.eHealth);
            AddBonus(BonusType.eHealth);
            AddBonus(BonusType.eHealth);
            AddBonus(BonusType.eHealth);
            AddBonus(BonusType.eHealth);

            AddBonus(BonusType.eHelmet);
            AddBonus(BonusType.eHelmet);
        } else {
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);
            AddBonus(BonusType.eChainsaw);

            AddBonus(BonusType.eHelmet);

            AddBonus(BonusType.eHealth);
        }
    }

    public GlobalBonus getBonus(BonusType type) {
        foreach(GlobalBonus bonus in _bonuses) {
            if(bonus.type == type) {
                return bonus;
            }
        }
        return null;
    }

    /// <summary>
    /// For a type already held, the result is whatever AddCount reports. A new type gets its own
    /// entry only while fewer than 9 distinct types are held: with 9 held, a tenth type returns
    /// false and sets MenuController.isOverlimit, while one more of a held type still reaches
    /// AddCount.
    /// </summary>
    public bool AddBonus(BonusType type) {
        GlobalBonus bonus = getBonus(type);
        if(bonus != null) {
            if(bonus.AddCount()) {
                return true;
            }
        } else {
            if(_bonuses.Count < 9) {
                bonus = new GlobalBonus(type);
                _bonuses.Add(bonus);
            } else {
                MenuController.isOverlimit = true;
                return false;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Credits a store purchase by its product identifier, matching those built by
    /// initProductsEvviDor. Money packs add their coin amount and life packs add lives; the profile
    /// is then saved and UiBuilder.instance.OffWaitBack is called. An unknown identifier returns
    /// false and changes nothing.
    /// </summary>
    public bool AddBonus(string type)
    {
        switch (type)
        {
            case ("com.aratoggames.crazysapper.25money"):
                coin += 25;
                Save();
                UiBuilder.instance.OffWaitBack();
                return true;
                
            case ("com.aratoggames.crazysapper.125money"):
                coin += 125;
                Save();
                UiBuilder.instance.OffWaitBack();
                return true;
                
            case ("com.aratoggames.crazysapper.375money"):
                coin += 375;
                Save();
                UiBuilder.instance.OffWaitBack();
                return true;
                
            case ("com.aratoggames.crazysapper.600money"):
                coin += 600;
                Save();
                UiBuilder.instance.OffWaitBack();
                return true;
                
            case ("com.aratoggames.crazysapper.2100money"):
                coin += 2100;
                Save();
                UiBuilder.instance.OffWaitBack();
                return true;
                
            case ("com.aratoggames.crazysapper.3life"):
                globalHp += 3;
                Save();
                UiBuilder.instance.OffWaitBack();
                return true;

            case ("com.aratoggames.crazysapper.10life"):
                globalHp += 10;
                Save();
                UiBuilder.instance.OffWaitBack();
                return true;
                
            default:
                return false;
        }

        

    }

    /// <summary>
    /// Taking the last unit drops the entry, which frees one of the 9 type slots that AddBonus
    /// allows. A type that is not held is ignored.
    /// </summary>
    public void deleteBonus(BonusType type) {
        GlobalBonus bonus = getBonus(type);
        if(bonus != null) {
            if(bonus.GetCount() == 1) {
                _bonuses.Remove(bonus);
            } else {
                bonus.SubstractBonus();
            }
        }
    }

    public List<GlobalBonus> getGlobalInventory()
    {
        return _bonuses;
    }
    #endregion

    #region Skins
    /// <summary>
    /// The paid build starts with two skins, the free build with the standard one only.
    /// </summary>
    void initSkins() {
        Debug.Log("INIT_SKINNS");
        _skins = new List<SkinType>();
        if(GameConstants.IsPaidVersion) {
            _skins.Add(SkinType.eStandart);
            _skins.Add(SkinType.eTalib);           
        } else {
            _skins.Add(SkinType.eStandart);            
        }
    }

    public bool containSkin(SkinType type) {
        return _skins.Contains(type);
    }

    /// <summary>
    /// Appends at the end, so the order of this list is the order nextSkin and prevSkin cycle
    /// through.
    /// </summary>
    public void addSkin(SkinType type) {
        _skins.Add(type);
    }

    /// <summary>
    /// Cycles forward through the unlocked skins and wraps from the last to the first, so with
    /// skins A, B, C and current C it picks A. With a single skin it opens the skin shop instead.
    /// If the current skin is not in the list, IndexOf gives -1 and the first skin is chosen.
    /// </summary>
    public void nextSkin()
    {
        if (_skins.Count == 0)
            return;

        if (_skins.Count == 1)
        {
            OpenSkinShop();
            return;
        }
        
        

        if (_skins.IndexOf(currentSkin) + 1 < _skins.Count) {
            ChangeSkin(_skins[_skins.IndexOf(currentSkin) + 1]);
        } else {
            ChangeSkin(_skins[0]);
        }

        Debug.Log("FKK_HERE");

        Save();
    }

    void OpenSkinShop()
    {
        MenuController.Instance.OpenMenuShop();
        ShopController.Instance.OpenSkinShop();
    }

    /// <summary>
    /// The backward counterpart: from the first skin it wraps to the last. A current skin missing
    /// from the list gives -1 - 1 = -2, so the last skin is chosen too.
    /// </summary>
    public void prevSkin()
    {
        if (_skins.Count == 0)
            return;

        if (_skins.Count == 1)
        {
            OpenSkinShop();
            return;
        }
        if ((_skins.IndexOf(currentSkin) - 1) >= 0) {
            ChangeSkin(_skins[_skins.IndexOf(currentSkin) - 1]);
        } else {
            ChangeSkin(_skins[_skins.Count - 1]);
        }
        Debug.Log("FKK_HERE");

        Save();
    }

    /// <summary>
    /// Sets the skin for real and records it as OriginalSkin, unlike SkinPreview, which changes
    /// only currentSkin. Both raise skinEvent through the setter.
    /// </summary>
    public void ChangeSkin(SkinType type)
    {
        currentSkin = type;
        OriginalSkin = currentSkin;
        if (!isRestart)
        {
            Save();

            
        }
    }
    public void SkinPreview(SkinType type)
    {
        currentSkin = type;

    }
    /// <summary>
    /// Restores the recorded skin after a preview and saves it.
    /// </summary>
    public void ReturnRealSkin()
    {
        currentSkin = OriginalSkin;
        Save();

    }
    #endregion Skins

    #region Tutorial
    /// <summary>
    /// Marks every tutorial as unseen by casting each index to TutorialType, which relies on the
    /// enum's values running from 0 without gaps.
    /// </summary>
    void initTutorial() {
        Debug.Log("INIT_TUTORIALS");
        _tutorial = new SerializableDictionary<TutorialType, bool>();
        for(int i = 0; i < Enum.GetNames(typeof(TutorialType)).Length; i++) {
            _tutorial.Add((TutorialType)i, false);
        }
    }

    public bool getTutorialState(TutorialType type) {
        return _tutorial[type];
    }

    public void setTutorialState(TutorialType type, bool state) {
        _tutorial[type] = state;
    }
    #endregion

    #region SuperShop
    void initSuperShop() {
        _goods = new List<SuperShopGood>();

        _goods.Add(new SuperShopGood(SuperGoodTypes.eTapjoy,    0, 0));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars,   25,     0.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars,   125,    3.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars,   375,    9.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars,   600,    14.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars,   2100,   49.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eHealth,    3,      1.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eHealth,    10,     4.99f));
    }

    /// <summary>
    /// Builds the catalogue the constructor uses: five money packs and two life packs, each with
    /// its amount and price. The order matches the product identifiers, so index 0 is the 25-coin
    /// pack in both.
    /// </summary>
    void initSuperShopEvviDor()
    {
        _goods = new List<SuperShopGood>();

        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars, 25, 0.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars, 125, 3.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars, 375, 9.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars, 600, 14.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eDollars, 2100, 49.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eHealth, 3, 1.99f));
        _goods.Add(new SuperShopGood(SuperGoodTypes.eHealth, 10, 4.99f));
    }

    public List<SuperShopGood> getSuperShopGoods() {
        return _goods;
    }

    void initProducts() {
        productsIndetifier = new string[7];
        string package;
        if(GameConstants.IsPaidVersion) {
            package = "com.zalderex.crazysapper.iap5.";
        } else {
            package = "com.zalderex.crazysapperfree.iap.";
        }

        productsIndetifier[0] = package + "money.25";
        productsIndetifier[1] = package + "money.125";
        productsIndetifier[2] = package + "money.375";
        productsIndetifier[3] = package + "money.600";
        productsIndetifier[4] = package + "money.2100";
        productsIndetifier[5] = package + "life.3";
        productsIndetifier[6] = package + "life.10";
    }


    /// <summary>
    /// Both branches use the same prefix, so paid and free builds share these identifiers. The
    /// array is private, so XmlSerializer does not write it; the constructor rebuilds it each time.
    /// </summary>
    void initProductsEvviDor()
    {
        productsIndetifier = new string[7];
        string package;
        if (GameConstants.IsPaidVersion)
        {
            package = "com.aratoggames.crazysapper";
        }
        else
        {
            package = "com.aratoggames.crazysapper";
        }

        productsIndetifier[0] = package + ".25money";
        productsIndetifier[1] = package + ".125money";
        productsIndetifier[2] = package + ".375money";
        productsIndetifier[3] = package + ".600money";
        productsIndetifier[4] = package + ".2100money";
        productsIndetifier[5] = package + ".3life";
        productsIndetifier[6] = package + ".10life";
    }



    public string[] getProducts() {
        return productsIndetifier;
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Both platform branches give the same file in the persistent data folder.
    /// </summary>
    static string FilePath
    {
        get
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return Application.persistentDataPath + "/player.xml";
            }
            else
            {
                return Application.persistentDataPath + "/player.xml";
            }
        }
    }

    /// <summary>
    /// Writes nothing while no level list exists and no restart is pending, which covers the saves
    /// triggered inside init before initLevel runs. Otherwise the whole profile is written over the
    /// file; XmlSerializer writes public members that are not marked XmlIgnore.
    /// </summary>
    public void Save()
    {
        Debug.Log(FilePath);
        if ((_levels == null) && (!isRestart))  //к серилизации прибегают после определения свойств, так что если переменная не определена, значит игра только запущена
        {
            Debug.Log("IGNORE_SAVE");
            return;
        }
        // Cleared before the file is created, so the flag is off even if writing throws.
        isRestart = false;
        using (var stream = File.Create(FilePath))
        {
            Debug.Log("SAVING");
            XmlSerializer ser = new XmlSerializer(typeof(PlayerInfo));

            ser.Serialize(stream, this);
        }
    }

    /// <summary>
    /// XmlSerializer constructs the object and then runs its property setters, so the analytics
    /// calls in setters such as globalHp fire during loading. Exceptions reach the instance getter,
    /// which then rebuilds the profile.
    /// </summary>
    public static PlayerInfo Load()
    {
        Debug.Log(FilePath);
        using (var stream = File.OpenRead(FilePath))
        {
            XmlSerializer ser = new XmlSerializer(typeof(PlayerInfo));
            return ser.Deserialize(stream) as PlayerInfo;
        }
    }
    #endregion
    /// <summary>
    /// Parses without regard to case; Enum.Parse throws for a name that matches no member.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value, true);
    }

    #region Facebook
    public void InitFacebookFriends(IList friendsData)
    {
    }

    bool IsContain(string id)
    {
        bool result = false;
        
        return result;
    }
    #endregion

    public int GetGameCenterScore(string id)
    {
        
        
        return 0;
    }

    public void AddGamecenterScore(string id, long score)
    {
    }

    public void ClearFriends()
    {
        if (friends != null)
        {
            friends.Clear();
        }
    }

    public void ClearGamecenterFriends()
    {
       
    }

    /// <summary>
    /// True only when a level with that number exists and is in the passed state. The achievement
    /// methods use it to ignore replays.
    /// </summary>
    public bool IsLevelPassed(int levelNumber)
    {
        
        foreach (Level level in _levels)
        {
            if ((level.levelNumber == levelNumber) && (level.state == LevelState.ePassed))
            {
                Debug.Log("level is passed, no coins");
                return true;
            }
               
        }
        return false;
    }

    public bool IsLevelPassed()
    {
        return IsLevelPassed(currentLevel);
    }

    void OnApplicationFocus(bool boolFocus)
    {
        // When focus is lost while a purchase is awaited, the wait is cancelled and the flag
        // cleared.
        if ((!boolFocus) && (SuperShopController.isWaitingForPurchase))
        {
            UiBuilder.instance.OffWaitBack();
            SuperShopController.isWaitingForPurchase = false;
        }
    }
}
