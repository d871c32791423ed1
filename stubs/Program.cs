// Stand-in for the outside member (lps) and coupon (ump) server, which can't be had here.
// It answers POST /lps/<route> and POST /ump/<route> on 127.0.0.1:5080 with {code, msg, ...}:
// code "0" on success, "1" with a short Chinese msg when it refuses. State lives in memory,
// loaded at start from data.json.
using System.Text.Json;
using System.Text.Json.Nodes;

var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")),
    new JsonSerializerOptions(JsonSerializerDefaults.Web));
var app = WebApplication.CreateBuilder(args).Build();
app.MapPost("/lps/{route}", (string route, JsonObject req) => { lock (store) return Results.Json(store.Lps(route, req)); });
app.MapPost("/ump/{route}", (string route, JsonObject req) => { lock (store) return Results.Json(store.Ump(route, req)); });
app.Run("http://127.0.0.1:5080");

class Member
{
    public string CardNo { get; set; }
    public string Name { get; set; }
    public string Mobile { get; set; }
    public string Password { get; set; }
    public string Level { get; set; }
    public decimal DiscountRate { get; set; }
    public decimal Balance { get; set; }
    public int Points { get; set; }
}

class Coupon
{
    public string CouponNo { get; set; }
    public string CardNo { get; set; }
    public string Name { get; set; }
    public decimal Amount { get; set; }
    public string Status { get; set; }
    public string OrderNo { get; set; }
}

class Payment
{
    public Member Member;
    public decimal Amount;
    public decimal Refunded;
}

class Store
{
    public List<Member> Members { get; set; }
    public List<Coupon> Coupons { get; set; }
    readonly Dictionary<string, Payment> payments = new();
    readonly Dictionary<string, (Member member, int points)> consumes = new();
    readonly Dictionary<string, (Member member, int points)> redeems = new();
    readonly Dictionary<string, decimal> discounts = new();

    static JsonObject Ok(JsonObject fields = null)
    {
        fields ??= new JsonObject();
        fields["code"] = "0";
        fields["msg"] = "成功";
        return fields;
    }

    static JsonObject No(string msg) => new() { ["code"] = "1", ["msg"] = msg };
    static string Text(JsonObject req, string key) => req[key]?.ToString();
    static decimal Money(JsonObject req, string key) => req[key]?.GetValue<decimal>() ?? 0;
    static int Count(JsonObject req, string key) => req[key]?.GetValue<int>() ?? 0;

    public JsonObject Lps(string route, JsonObject req)
    {
        var orderNo = Text(req, "orderNo");
        var amount = Money(req, "amount");
        var member = Members.FirstOrDefault(m => m.CardNo == Text(req, "cardNo"));
        if (route is "profile")
        {
            if (member == null || member.Mobile != Text(req, "mobile") || member.Password != Text(req, "password"))
                return No("会员信息不符");
            return Ok(new() { ["name"] = member.Name, ["level"] = member.Level, ["balance"] = member.Balance, ["points"] = member.Points });
        }
        if (route is "refund" or "inquiry")
        {
            if (orderNo == null || !payments.TryGetValue(orderNo, out var paid))
                return No("订单未支付");
            if (route is "inquiry")
                return Ok(new() { ["cardNo"] = paid.Member.CardNo, ["amount"] = paid.Amount, ["refundAmount"] = paid.Refunded });
            if (amount <= 0 || amount > paid.Amount - paid.Refunded)
                return No("退款金额超出可退金额");
            paid.Refunded += amount;
            paid.Member.Balance += amount;
            return Ok(new() { ["balance"] = paid.Member.Balance });
        }
        if (route is "voidConsume" or "cancelRedeem")
        {
            var records = route is "voidConsume" ? consumes : redeems;
            if (orderNo == null || !records.Remove(orderNo, out var record))
                return No("该订单无可撤销的记录");
            record.member.Points += route is "voidConsume" ? -record.points : record.points;
            return Ok(new() { ["points"] = record.member.Points });
        }
        if (route is "cancelDiscount")
            return orderNo != null && discounts.Remove(orderNo) ? Ok() : No("该订单未使用优惠");
        if (member == null)
            return No("会员不存在");
        switch (route)
        {
            case "payment":
                if (member.Password != Text(req, "password"))
                    return No("密码错误");
                if (amount <= 0 || amount > member.Balance)
                    return No("支付金额无效或余额不足");
                if (orderNo == null || payments.ContainsKey(orderNo))
                    return No("订单已支付");
                member.Balance -= amount;
                payments[orderNo] = new Payment { Member = member, Amount = amount };
                return Ok(new() { ["balance"] = member.Balance });
            case "consume":
                if (orderNo == null || consumes.ContainsKey(orderNo))
                    return No("订单已核销");
                var earned = (int)Math.Floor(amount);
                member.Points += earned;
                consumes[orderNo] = (member, earned);
                return Ok(new() { ["points"] = member.Points });
            case "redeem":
                var points = Count(req, "points");
                if (points <= 0 || points > member.Points)
                    return No("积分不足");
                if (orderNo == null || redeems.ContainsKey(orderNo))
                    return No("订单已兑换");
                member.Points -= points;
                redeems[orderNo] = (member, points);
                return Ok(new() { ["points"] = member.Points });
            case "discount":
                var discountAmount = Math.Round(amount * (1 - member.DiscountRate), 2, MidpointRounding.AwayFromZero);
                return Ok(new() { ["discountAmount"] = discountAmount, ["payAmount"] = amount - discountAmount });
            case "usageDiscount":
                if (orderNo == null || !discounts.TryAdd(orderNo, Money(req, "discountAmount")))
                    return No("订单已使用优惠");
                return Ok();
        }
        return No("不支持的接口");
    }

    public JsonObject Ump(string route, JsonObject req)
    {
        var coupon = Coupons.FirstOrDefault(c => c.CouponNo == Text(req, "couponNo"));
        switch (route)
        {
            case "verify":
                if (coupon == null || coupon.CardNo != Text(req, "cardNo"))
                    return No("券不存在或不属于该会员");
                if (coupon.Status != "unused")
                    return No("券已使用");
                coupon.Status = "used";
                coupon.OrderNo = Text(req, "orderNo");
                return Ok();
            case "cancelVerify":
                if (coupon == null || coupon.Status != "used" || coupon.OrderNo != Text(req, "orderNo"))
                    return No("该订单未使用此券");
                coupon.Status = "unused";
                coupon.OrderNo = null;
                return Ok();
            case "query":
                var coupons = new JsonArray();
                foreach (var c in Coupons.Where(c => c.CardNo == Text(req, "cardNo")))
                    coupons.Add(new JsonObject { ["couponNo"] = c.CouponNo, ["name"] = c.Name, ["amount"] = c.Amount, ["status"] = c.Status });
                return Ok(new() { ["coupons"] = coupons });
        }
        return No("不支持的接口");
    }
}
