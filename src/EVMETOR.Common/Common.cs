using System.Data.SqlClient;
using EVMETOR.Common;
using System.Data.OracleClient;
using System.Runtime.Serialization.Formatters.Binary;
using System.Management;
using System.Windows.Forms;
using System.Web;


namespace EVMETOR.Common
{
    #region 枚举
    /// <summary>
    /// Numbers are set explicitly and are not in declaration order: Supplier is 31 and Milkman is
    /// 99 among small values, and 44 is never used. Stored or compared values depend on these
    /// numbers, so a new member must take an unused number and no existing number may change.
    /// </summary>
    public enum UCType
    {
        /// <summary>
        /// 业务员
        /// </summary>
        User = 0,
        /// <summary>
        /// 职位
        /// </summary>
        Position = 1,
        /// <summary>
        /// 营业员
        /// </summary>
        Saleman = 2,
        /// <summary>
        /// 客户
        /// </summary>
        Custom = 3,
        /// <summary>
        /// 供应商
        /// </summary>
        Supplier = 31,
        /// <summary>
        /// 类型
        /// </summary>
        ItemCls = 4,
        /// <summary>
        /// 分公司
        /// </summary>
        BranchArea = 5,
        /// <summary>
        /// 费用代码
        /// </summary>
        CostCode = 6,
        /// <summary>
        /// 送奶工
        /// </summary>
        Milkman = 99,
        /// <summary>
        /// 经办人
        /// </summary>
        Handler = 7,
        /// <summary>
        /// 代码
        /// </summary>
        Code = 8,
        /// <summary>
        /// 工位
        /// </summary>
        Station = 9,
        /// <summary>
        /// 原因
        /// </summary>
        Reason = 10,
        /// <summary>
        /// 组别
        /// </summary>
        GroupItem = 11,
        /// <summary>
        /// 类别
        /// </summary>
        SupplierOrCustom = 12,
        /// <summary>
        /// 促销活动
        /// </summary>
        TrandMark = 13,
        /// <summary>
        /// 促销单
        /// </summary>
        CheckNo = 14,
        /// <summary>
        /// 门店
        /// </summary>
        Branch = 15,
        /// <summary>
        /// 配送地址
        /// </summary>
        DeliveryAddress = 16,
        /// <summary>
        /// 角色
        /// </summary>
        Role = 17,
        /// <summary>
        /// 单据单号
        /// </summary>
        SheetList = 18,
        /// <summary>
        /// 商品编码
        /// </summary>
        ItemNo = 19,
        /// <summary>
        /// 门店的查询
        /// </summary>
        BranchList = 20,
        /// <summary>
        /// 提养单来自的门店
        /// </summary>
        Sesion = 21,
        /// <summary>
        /// 会员费用卡类型
        /// </summary>
        VipType = 22,
        /// <summary>
        /// 会员费用卡类型 查询
        /// </summary>
        VipTypeAll = 23,
        /// <summary>
        /// 收银主机
        /// </summary>
        Counter = 24,
        /// <summary>
        /// 饲料代码
        /// </summary>
        FeedCode = 25,
        /// <summary>
        /// 商品串号
        /// </summary>
        ItemSn = 26,
        /// <summary>
        /// These four members carry no summary but keep their fixed numbers 27 to 30; Supplier
        /// takes 31 right after them.
        /// </summary>
        VipItemInfo = 27,
        VisitSubject = 28,
        SheetLists = 29,
        CRSheetList = 30,
        /// <summary>
        /// 停开奶车门店查询 需要选择大区的门店
        /// </summary>
        BranchStm = 32,
        /// <summary>
        /// Values continue from 33 here because 32 is taken by BranchStm just above.
        /// </summary>
        CustomBranch = 33,
        CustomArea = 34,
        VipInfo = 35,
        /// <summary>
        /// 颜色
        /// </summary>
        ItemColor = 36,
        /// <summary>
        /// 尺码
        /// </summary>
        ItemSize = 37,
        /// <summary>
        /// 营业员
        /// </summary>
        Cashier = 38,
        /// <summary>
        /// After this member the sequence jumps from 43 to 45, so 44 is free in this enum; it is
        /// not a gap to close by renumbering.
        /// </summary>
        PlanRuleNo = 39,
        /// <summary>
        /// 计划对象制定--- 销售商品 与 积分规则
        /// </summary>
        PlanRangeFlag = 40,
        NormalVipInfo = 41,
        VipAreaLevel = 42,
        VipInfoLevelArea = 43,
        /// <summary>
        /// The six ProCode members take 45 to 50 and the ten VProCode members take 52 to 61;
        /// ItemPlace sits between them at 51.
        /// </summary>
        ProCode1 = 45,
        ProCode2 = 46,
        ProCode3 = 47,
        ProCode4 = 48,
        ProCode5 = 49,
        ProCode6 = 50,
        ItemPlace = 51,
        VProCode1 = 52,
        VProCode2 = 53,
        VProCode3 = 54,
        VProCode4 = 55,
        VProCode5 = 56,
        VProCode6 = 57,
        VProCode7 = 58,
        VProCode8 = 59,
        VProCode9 = 60,
        VProCode10 = 61,
        LicenceType = 62,
        VipLabel = 63,
        CouponType = 64,
        /// <summary>
        /// 会员积分计划单查询
        /// </summary>
        VipMarkPlanInfo = 65,
        /// <summary>
        /// 促销项目查询
        /// </summary>
        PromotionProject = 66,
         /// <summary>
        /// 代理商查询
        /// </summary>
        Agency = 67,
        /// <summary>
        /// 商品大类别 全部
        /// </summary>
        ItemBigClsALL = 68,
        /// <summary>
        /// 导购维护
        /// </summary>
        Guide = 69,
        /// <summary>
        /// 会员卡类型 带BRANCH查询 大区隔离
        /// </summary>
        VipTypeArea = 70,
        /// <summary>
        /// 商品b编码
        /// </summary>
        ItemNoSimple = 73,
        /// <summary>
        /// 查询所有品牌信息
        /// </summary>
        Jici = 72,
        /// <summary>
        /// 查询所有供应商信息
        /// </summary>
        Suppliers = 71,
        /// <summary>
        /// 导购单部门查询专用
        /// </summary>
        GuideCls = 74,
        /// <summary>
        /// 基础商品绑定商品查询
        /// </summary>
        AndBindItemNo = 75,
        /// <summary>
        /// 会员卡类型 多选
        /// </summary>
        VipTypeMoreSelect = 76,
        /// <summary>
        /// 美容师查询
        /// </summary>
        Technician = 77,
        /// <summary>
        /// 凭证套
        /// </summary>
        CertBag = 78

    }
    /// <summary>
    /// No values are given, so POSSetType is 0 and BaSetType is 1. Inserting a member before them
    /// would shift both numbers.
    /// </summary>
    public enum PosSetType
    {
        /// <summary>
        /// POSSET的查询
        /// </summary>
        POSSetType,
        /// <summary>
        /// BASET的查询
        /// </summary>
        BaSetType,


    }

    /// <summary>
    /// All is the only member, with value 0, which is also the default of an unset PlaceCls.
    /// </summary>
    public enum PlaceCls
    {
        All = 0,
    }

    /// <summary>
    /// The comment under each member describes the member above it, not the one below. NULL is 0,
    /// so a PageType that was never assigned reads as NULL.
    /// </summary>
    public enum PageType
    {
        NULL = 0,
        BasItem = 1,
        // 基础商品
        MoreBasItem = 2,
        // 多个基础商品
        MoreBasAndBindItem = 3,
        //基础商品或绑定商品
        BasItemUpdate = 4,
        // 基础商品 更新
        PXPrice = 5,
        // 定价
        Purchase = 6,
        //自营进货
        TradeAssistant = 7,
        //采购形象单
        PurchaseOrder = 8,
        //采购订单
        PurchaseOrderState = 9,
        //采购订单状态 
        PurchaseGuide = 10,
        //采购导购单
        Customer = 11,
        //客户
        CustomerFiles = 12,
        //供应商客户档案
        Wholesale = 13,
        //批发销售单
        WholesaleOrder = 14,
        //批发订单
        WholesaleOrderState = 15,
        //批发订单状态 
        CustSet = 16,
        // 供应商客户关系设定
        AddProductinfo = 17,
        // 供应商商品维护
        SupCustSet = 18,
        //供应商客户档案
        SupplierByItemApp = 19,
        // 供应商供货商品
        SupplierBySuprate = 20,
        // 供应商单品扣率
        Promotion = 21,
        // 促销活动
        ManualPromotion = 22,
        //手工促销单
        ManualPromotionqry = 23,
        //手工促销单查询
        stropPromotion = 24,
        // 临时促销申请自动审批
        CheckNoApply = 25,
        //促销单审批
        RegistePosNo = 26,
        // 添加注册pos
        SaleMan = 27,
        //营业员档案
        VipGoods = 28,
        //会员商品档案
        JCBranch = 29,
        // 总分机构管理
        VipMarkPlanInfo_MultiSelect = 30,
        // 会员积分计划 带有关联商品查询
        MonthTargetSet = 31,
        // 门店月销售目标设定
        Connect = 32,
        // 在线客服 总菜单
        OutConnect = 33,
        // 客户端 在线客服
        InConnect = 34,
        // 服务器 在线客服
        InFromConnect = 35,
        // 服务器 发送  OUT
        ToConnectIn = 36,
        // 客户端 接受  TO
        DUnitConnect = 37,
        // 批量发送消息查询界面
        UnitConnectIn = 38,
        # region 批量  notuse
        /// <summary>
        /// These three members sit in a region marked as not in use but still hold 39 to 41; the
        /// members after them continue at 42.
        /// </summary>
        UnitConnectOut = 39,
        FromConnect = 40,
        ToConnect = 41,
        # endregion
        SendSaleGuide = 42,
        // 促销导购单
        GuidePurchase = 43,
        // 采购导购单
        Role = 44,
        // 角色维护
        BranchArea = 45,
        // 大区维护
        trun = 46,
        // 补货
        StockCheckSheet = 47,
        // 盘点单
        StockQuery = 48,
        // 门店库存查询
        ChainDeliver = 49,
        // 公司物流出库
        ChainApply = 50,
        //公司物流调拨申请单
        ChainDeliOrIn = 51,
        // 公司店面入库 （合入了出入库查询轮转程序）
        ChainDeliQuery = 52,
        // 公司物流单查询
        ChainDeliQueryOut = 53,
        // 公司物流出库 物流出库单（轮转程序 处理 自动入库）
        ChainDeliIn = 54,// 公司物流入库 （作废）
        /// <summary>
        /// Values run without gaps from 1 to 87; each new screen takes the next number after the
        /// last member.
        /// </summary>
        Settlement = 55,
        // 进货结算
        DXSettlement = 56,
        // 代销结算
        LYSettlement = 57,
        // 联营结算
        JoinBranchSettle = 58,
        // 门店结算
        UCBaseCode = 59,
        // 公共代码维护界面
        MailMsg = 60,
        // 公共消息
        CheckDetailsReport = 61,
        // 盘点报表
        YPCheckDetailsReport = 62,
        // 一次性盘点报表
        POSheet = 63,
        // 进货单
        PISheet = 64,
        // 退货通知单
        ROSheet = 65,
        // 送货单
        SSSheet = 66,
        // 配货单
        SOSheet = 67,
        // 退货单
        RISheet = 68,
        // 验货单
        YPSheet = 69,
        // 订货单
        OOSheet = 70,
        // 调拨单
        TGSheet = 71,
        // 促销单
        CSSheet = 72,
        // 调价单
        IOSheet = 73,
        // 赠送单
        Deduct = 74,
        // 美容师商品扣率         
        BeauticianInfo = 75,
        // 美容师维护           
        VipAccClear = 76,
        // 会员费用清算单
        AddTarget = 77,
        // 外部销售达成自制
        DuductItem = 78,
        // 扣率查询
        BasItemName = 79,
        // 基础商品 特殊处理 自制查询条件
        VipMarkPlanInfo = 80,
        // 会员积分计划
        VipInfo = 81,
        // 会员基本信息
        Message = 82,
        // 发送消息
        OperatorDetail = 83,
        // 消息详细
        VipRecharge = 84,
        ///会员批量充值及返利
        DCSheet = 85,
        /// <summary>
        /// 多行的会员账户充值
        /// </summary>
        ValueCardRecharge_Multi = 86,
        /// <summary>
        ///  会员类型设定
        /// </summary>
        VipType = 87,
    }

    /// <summary>
    /// No values are given, so the numbers follow declaration order from New at 0 to AuditComplete
    /// at 7. Reordering or inserting members changes every later number, and so changes what any
    /// stored or compared state means.
    /// </summary>
    public enum SheetState
    {
        /// <summary>
        /// 新建
        /// </summary>
        New,
        /// <summary>
        /// 已保存
        /// </summary>
        Save,
        /// <summary>
        /// 已提交
        /// </summary>
        Approve,
        /// <summary>
        /// This member has no summary and takes value 3, between Approve at 2 and Agree at 4.
        /// </summary>
        unAgree,
        /// <summary>
        /// 审核
        /// </summary>
        Agree,
        /// <summary>
        /// 作废
        /// </summary>
        Stop,
        /// <summary>
        /// 审核中
        /// </summary>
        Auditing,
        /// <summary>
        /// 审核完成
        /// </summary>
        AuditComplete
    }
    #endregion

}
