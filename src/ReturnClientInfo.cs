using System.Collections.Generic;
using LitJson;

/*
 *	返回前端游戏数据类 
 */

//返回玩家游戏信息
    
public class Player_info{
    //用户id
    public int user_id;
    //地区id
    public int area_id;
    //登陆服务器或大区id
    public int zone_id;
    //金币
    public int coin;
    //星钻
    public int gem;
    //门票
    public int ticket;
    //门票恢复时间
    public int ticket_time;
    //昵称
    public string nick_name;
    //服务器端没有缓存 需要客户端保存
    public string[] role_info;
    /// <summary>
    /// Filled by the client; the server does not keep this list, so it must be saved on the device.
    /// </summary>
    public string[] buff_info;
}


//返回排行信息
public class Rank_info{
        //排名
        public int rank;
        //昵称
        public string nick_name;
        //角色 id
        public int week_charactor_id;
        //角色等级
        public int week_charactor_lv;
        //分数
        public int week_score;
        //榜单是否是自己
        public int is_self;
    /// <summary>
    /// Writes one rank to PlayerPrefs under the key "rank_info" plus the rank number, as six fields
    /// joined by "|". Example: rank 3 gives key "rank_info3".
    /// </summary>
    public void SerializeInfo()
    {
        // A nick_name containing "|" would shift the fields and break DeserializeInfo.
        string data = rank.ToString() + "|" +
            nick_name+ "|" +
            week_charactor_id.ToString() + "|" +
            week_charactor_lv.ToString() + "|" +
            week_score.ToString() + "|" +
            is_self.ToString();

        //保存进本地
        UnityEngine.PlayerPrefs.SetString("rank_info" + rank.ToString(), data);
    }
    /// <summary>
    /// rank must be set before calling, since it selects which stored key is read.
    /// </summary>
    public void DeserializeInfo()
    {
        // With no stored entry the default string is used, so fields fall back to rank 1 and zero
        // score.
        string data = UnityEngine.PlayerPrefs.GetString("rank_info"+ rank.ToString(), "1|GGbond|0|1|0|0");
        // Needs at least six fields; fewer throw an index error, and non-numeric text makes
        // Convert throw.
        string[] array = data.Split(new char[] { '|' });
        rank = System.Convert.ToInt32(array[0]);
        nick_name = array[1];
        week_charactor_id = System.Convert.ToInt32(array[2]);
        week_charactor_lv = System.Convert.ToInt32(array[3]);
        week_score = System.Convert.ToInt32(array[4]);
        is_self = System.Convert.ToInt32(array[5]);
    }

}


//返回配置信息
public class Config_info{

    //是否有新的商店版本更新
    public int store_update_stauts;
    //商店配置信息
	public Store_info store_update_info;
    //是否有新的充值版本更新
    public int pay_update_status;
    //充值配置信息
	public Pay_info pay_update_info;
}

//返回商店价格信息
public class Store_info{
    //版本id
    public int version_id;
    /// <summary>
    /// Lists are filled by the parser; they stay null if a parse does not set them.
    /// </summary>
    public List<Buff_price> buff_price;
    public List<Ticket_price> ticket_price;
    public List<Coin_price> coin_price;
    public List<Role_price> role_price;
    public List<Pet_price> pet_price;
}

public class Buff_price{
    //buff类型
    public int type;
    //回复数值
    public int value;
}

public class Ticket_price{
    //体力类型
    public int type;
    //体力上限
    public int value;
    //体力价格
    public int tikcet;
}

public class Coin_price{
    //回复的金币点数
    public int value;
    //所需星钻数
    public int coin;
}

public class Role_price{
    //角色id 
    public int id;
    //角色满级等级
    public int max_lv;
    //解锁方式 1 默认角色 2 普通关卡 3 boss关卡 4 星钻兑换
    public int own_type;
    //解锁数值
    public int own_value;
    //技能类型 1 吸铁石 2 护盾 3 hp
    public int skill_type;
    //技能描述
    public string skill_desc;
    //角色最高hp
    public int max_hp;
    //技能最高数值  秒数或血量
    public float max_skill_value;
    //最高分数增加
    public float max_score_add;
    //最高金币增加
    public float max_coin_add;

    /// <summary>
    /// One entry per level, holding that level's cost and stats.
    /// </summary>
    public List<Role_level_price> role_level_price;
}

public class Role_level_price{
    //对应的等级
    public int lv;
    //所需金币
    public int type;
    //所需数值
    public int value;
    //角色hp
    public int hp;
    //分数增加
    public float score_add;
    //金币增加
    public float coin_add;
    //技能数值
    public float skill_value;
}

public class Pet_price{
    //宠物id
    public int id;
    //宠物名字
    public string name;
    public string show_name;
    public string qua;
    //满级等级
    public int max_lv;
    //拥有类型 1 默认角色 2 普通扭蛋 3 星钻扭蛋
    public int own_type;
    public int own_value;
    //技能类型
    public int skill_type;
    //技能描述
    public string skill_desc;
    //技能最高数值
    public float max_skill_value;
    public List<Pet_level_price> pet_level_price;
}

public class Pet_level_price{
    public int lv;
    public int type;
    public int value;
    public float skill_value;
}

public class Pay_info{
    public int version_id;
    public List<Gem_price> gem_price;
    public List<Role_gem_price> role_gem_price;
}

public class Gem_price{
    public float pay;
    public int gem; 
    public string pic;
}

public class Role_gem_price{
    public float pay; 
    public int role_id; 
    public string pic;
}

public class Login_info{ 
    public Player_info player_info;
    public List<Rank_info> rank_info;
    public Config_info config_info;
}

public class GameEnd_info{
    public Player_info player_info;
    public List<Rank_info> rank_info;
    public int is_new_record;
}


//发送数据给前端 需要object类型 以object 类型传输

//游戏结束，返回前端排行榜和玩家信息
public class Endless_End_Return{
    //玩家信息
    public Player_info player_info;
    //排行榜
    public List<Rank_info> rank_list;
    //是否是新纪录
    public int is_new_record;
}

//扭蛋返回数据
public class Gacha_Return
{
    //抽的扭蛋类型
    public int gacha_type;
    //扭蛋返回数值
    public int gacha_value;

    //玩家本人信息
    public Player_info player_info;
    //是否拥有新的宠物
    public int own_new_pet;//不需要发送给前端

    //宠物数据
    public List<Pet_info> pet_list;    
}

//购买Gem
public class Buy_Gem_Return
{
    //玩家本人信息
    public Player_info player_info;
}

//领取礼品
public class Gift_Return
{
    //角色礼品
    public List<Gift_info> gift_info;
}

/// <summary>
/// Name and title both carry the notice-title comment; the fields are kept separate.
/// </summary>
public class Gift_info
{
    /*
     *	公告标题
     */
    public string gift_name;
    /*
     *	公告标题
     */
    public string gift_title;
    /*
     *	公告内容
     */
    public string gift_content;
    /*
     *	公告版本
     */
    public string version;
    /*
     *  礼品
     */
    public List<Gift_value> gift_value;
}

public class Gift_value
{
    /*
     *	1 宠物 2 金币 3 星钻  id
     */
    public int type;
    /*
     *	库存数值
     */
    public int value;
}

//游戏登录返回
public class Login_Return{
    //玩家信息
    public Player_info player_info;
    //排行榜
    public List<Rank_info> rank_list;
    //宠物信息
    public List<Pet_info> pet_list;
    //配置信息
    public Config_info config_info;
}

//关卡结束，返回前端排行榜和玩家信息
public class Stage_End_Return{
    //玩家信息
    public Player_info player_info;
    //排行榜
    public List<Rank_info> rank_list;
}

//登录返回
public class Register_Return{
    //玩家信息
    public Player_info player_info;
    //排行榜
    public List<Rank_info> rank_list;
    //宠物信息
    public List<Pet_info> pet_list;
    //配置信息
    public Config_info config_info;
}

//发送宠物数据给前端
public class Pet_info{
    //宠物id
    public int pet_id;
    //宠物等级
    public int pet_lv;
    //宠物技能增益类型 0 没有增益  1 金币增加 2 分数增加 3 护盾增加 4 血量增加 5 磁铁增加 6 道具增加
    public int extra_type;
    //宠物技能增益数值
    public float extra_value;
}
