/*
 * Keeps user records in memory as a list of VirtualUserDatabase entries. Setup attaches the
 * component to a given GameObject only while the singleton Instance is null. CreateNewUser builds
 * a record with fixed starting status, items and equipment, then appends it to m_users.
 * GetUserData finds a record by uid. The private Add helpers fill the item lists in the order
 * CreateNewUser calls them, and AddSkillCard reads the cards already on the record to number the
 * new one.
 */
using UnityEngine;
using System.Collections.Generic;
using BCR.Network.Task;

public class BCR_NetworkVirtualServerDatabase : OBMEREX_SingletonMonoBehaviour<BCR_NetworkVirtualServerDatabase>
{
    // new userで実行された場合、最初はこの中にデータが入ってる

    [System.Serializable]
    public class VirtualUserDatabase
    {
        /// <summary>
        /// Key that GetUserData matches on; nothing here stops two records from sharing a uid.
        /// </summary>
        public int uid;
        public UserStatus status = new UserStatus();
        public List<UserWeapon> weapons = new List<UserWeapon>();
        public List<UserVehicle> vehicles = new List<UserVehicle>();
        public List<UserSkillCard> skills = new List<UserSkillCard>();
        public UserEquip equip = new UserEquip();
        public List<int> tps_clear_battle_ids = new List<int>();
        public int tps_progress;
    }

    /// <summary>
    /// CreateNewUser appends without checking for an existing uid, so calling it twice with the
    /// same uid leaves two records, and GetUserData returns the earlier one.
    /// </summary>
    public List<VirtualUserDatabase> m_users = new List<VirtualUserDatabase>();

    public static void Setup(GameObject parent)
    {
        // The check keeps a second call from adding another component while a singleton instance
        // is already reported.
        if (OBMEREX_SingletonMonoBehaviour<BCR_NetworkVirtualServerDatabase>.Instance == null)
        {
            parent.AddComponent<BCR_NetworkVirtualServerDatabase>();
        }
    }

    //==============================================
    // User取得
    //==============================================
    public VirtualUserDatabase GetUserData(int uid)
    {
        // List.Find returns the first record with a matching uid, or null when none matches, so
        // callers must handle null.
        return m_users.Find(c => c.uid == uid);
    }

    //==============================================
    // User作成
    //==============================================
    public VirtualUserDatabase CreateNewUser(int uid)
    {
        // Every new record gets the same starting values: rank 1, 5 of 5 tickets, 1000 cash and
        // 500 free gold. Only uid varies between records.
        VirtualUserDatabase user = new VirtualUserDatabase();
        user.uid = uid;
        user.status.name = string.Empty;
        user.status.rank = 1;
        user.status.exp = 0;
        user.status.ticket = 5; //!< チケット
        user.status.ticket_max = 5; //!< チケット上限
        user.status.ticket_cmp_time = 0; //!< チケットの最大になるまでの残り時間
        user.status.cash = 1000; //!< キャッシュ
        user.status.gold_free = 500; //!< ゴールド
        user.status.gold_purchase = 0; //!< 課金ゴールド
        user.status.card_box_extend = 0; //!< カードボックス拡張数
        user.status.div_id = 0; //!< 所属中のディビジョンID(0なら所属してない)
        user.status.gvg_state = 0; //!< 戦闘状態
        user.status.tutorial_state = 0; //!< チュートリアル状態

        // アバター装備（エディット）
        AddWeapon(user, 1);

        // 武器
        AddWeapon(user, 76);

        // 乗り物
        AddVehicle(user, 1);

        // スキルカード
        AddSkillCard(user, 1);
        // Trace: the first AddSkillCard runs on an empty list and assigns dbid 100. This second
        // call sees 100 and assigns 101.
        AddSkillCard(user, 2);

        // 装備
        int[] avatars = { 1, 0, 0, 0, 0 };
        // The equip lists are created here because UserEquip has no initializers. skills_tps and
        // skills_gvg are not set, so they stay null on a new record.
        user.equip.avatar = new List<int>();
        user.equip.avatar.AddRange(avatars);

        // The three weapon slots hold the same ids, 1 and 76, that were passed to AddWeapon above.
        // The avatar slot holds 1, and vehicle matches the id given to AddVehicle.
        int[] weapons = { 1, 76, 0 };
        user.equip.weapons = new List<int>();
        user.equip.weapons.AddRange(weapons);

        user.equip.vehicle = 1;

        // The record is stored before it is returned, so the caller and m_users share the same
        // object.
        m_users.Add(user);
        return user;
    }
    //--------------------------
    // 武器を追加する（エディット用
    //--------------------------
    private void AddWeapon(VirtualUserDatabase udata, int id)
    {
        UserWeapon weapon = new UserWeapon();
        weapon.id = id;
        weapon.lv = 1;
        // weapon.cmp_time は0で初期化される
        udata.weapons.Add(weapon);
    }
    //--------------------------
    // 乗り物を追加する
    //--------------------------
    private void AddVehicle(VirtualUserDatabase udata, int id)
    {
        UserVehicle vehicles = new UserVehicle();
        vehicles.id = id;
        vehicles.lv = 1;

        // Each vehicle starts with five deco entries, all 0.
        int[] deco = { 0, 0, 0, 0, 0 };
        vehicles.deco = new List<int>();
        vehicles.deco.AddRange(deco);

        udata.vehicles.Add(vehicles);
    }
    //--------------------------
    // スキルカードを追加する
    //--------------------------
    private void AddSkillCard(VirtualUserDatabase udata, int id)
    {
        // 既存のdbidの最大値を取得する
        int max_dbid = 100;
        // One pass yields max(100, largest dbid + 1). For dbids 102 and 105 it gives 103 and then
        // 106; for 105 and then 102 it gives 106 and keeps it. With an empty list the result is
        // 100.
        foreach (UserSkillCard item in udata.skills)
        {
            if (max_dbid <= item.dbid)
            {
                max_dbid = item.dbid + 1;
            }
        }

        UserSkillCard skills = new UserSkillCard();
        skills.id = id;
        skills.dbid = max_dbid;
        udata.skills.Add(skills);
    }
}
