using System.Diagnostics;
using System.Text;
using System.Text.Json;
using Xunit;

namespace CYUnifiedPosService.Tests;

/// <summary>
/// Each test posts JSON to the running service (./run.sh test starts it) as a POS does, so every
/// call goes through the controllers, BaseController, lpsvip and the member and coupon stub.
/// </summary>
public class RouteTests
{
    static readonly HttpClient client = new() { BaseAddress = new Uri("http://127.0.0.1:8080/cyapi/pos/") };

    static JsonElement Post(string route, string body)
    {
        // .Result blocks the thread. A non-success status does not throw, so a refusal's body is
        // still parsed.
        var answer = client.PostAsync(route, new StringContent(body, Encoding.UTF8, "application/json")).Result;
        return JsonDocument.Parse(answer.Content.ReadAsStringAsync().Result).RootElement;
    }

    static JsonElement Ok(string route, string body)
    {
        var result = Post(route, body);
        Assert.Equal("0", result.GetProperty("Code").GetString());
        return result.GetProperty("Data");
    }

    static void Refused(string msg, string route, string body)
    {
        var result = Post(route, body);
        Assert.Equal("-1", result.GetProperty("Code").GetString());
        // StartsWith is used because a parse failure appends the Newtonsoft message after the
        // fixed text.
        Assert.StartsWith(msg, result.GetProperty("Msg").GetString());
        Assert.Equal(JsonValueKind.Null, result.GetProperty("Data").ValueKind);
    }

    /// <summary>
    /// A new order number each call keeps payment, consume and redeem records from earlier runs
    /// from clashing.
    /// </summary>
    static string NewOrder() => Guid.NewGuid().ToString("N");

    static JsonElement Member2() => Ok("lpsvip/profile", """{"cardNo":"8002","mobile":"13800000002","password":"654321"}""");

    [Fact]
    public void Profile()
    {
        var data = Member2();
        Assert.Equal("李四", data.GetProperty("name").GetString());
        Assert.Equal("银卡", data.GetProperty("level").GetString());

        // With the member and coupon server down, the relay exception answers "2002", not a refusal.
        var root = Path.GetFullPath("../../../..", AppContext.BaseDirectory);
        var pidFile = Path.Combine(root, ".run/stub.pid");
        var stub = Process.GetProcessById(int.Parse(File.ReadAllText(pidFile)));
        stub.Kill();
        stub.WaitForExit();
        try
        {
            Assert.Equal("2002", Post("lpsvip/profile", """{"cardNo":"8002","mobile":"13800000002","password":"654321"}""").GetProperty("Code").GetString());
            Assert.Equal("2002", Post("umpvip/query", """{"cardNo":"8001"}""").GetProperty("Code").GetString());
        }
        finally
        {
            // Starts the stub again as run.sh does, and waits until it answers.
            stub = Process.Start(new ProcessStartInfo("sh", "-c \"exec dotnet stubs/bin/Debug/net10.0/MemberServerStub.dll >> .run/stub.log 2>&1 </dev/null\"") { WorkingDirectory = root });
            File.WriteAllText(pidFile, stub.Id.ToString());
            // Polls every 500 ms, up to 60 times (about 30 seconds), until the coupon query
            // answers "0". The loop ends after the last try whether or not the server answered.
            for (var i = 0; i < 60 && Post("umpvip/query", """{"cardNo":"8001"}""").GetProperty("Code").GetString() != "0"; i++)
                Thread.Sleep(500);
        }
    }

    [Fact]
    public void PaymentInquiryRefund()
    {
        var balance = Member2().GetProperty("balance").GetDecimal();
        var order = NewOrder();
        var paid = Ok("lpsvip/payment", $$"""{"cardNo":"8002","password":"654321","orderNo":"{{order}}","amount":30.5}""");
        Assert.Equal(balance - 30.5m, paid.GetProperty("balance").GetDecimal());
        var inquiry = Ok("lpsvip/inquiry", $$"""{"orderNo":"{{order}}"}""");
        Assert.Equal("8002", inquiry.GetProperty("cardNo").GetString());
        Assert.Equal(30.5m, inquiry.GetProperty("amount").GetDecimal());
        var refunded = Ok("lpsvip/refund", $$"""{"orderNo":"{{order}}","amount":10}""");
        // After a payment of 30.5 and a refund of 10, the balance is 20.5 below where it started.
        Assert.Equal(balance - 20.5m, refunded.GetProperty("balance").GetDecimal());
        Assert.Equal(10m, Ok("lpsvip/inquiry", $$"""{"orderNo":"{{order}}"}""").GetProperty("refundAmount").GetDecimal());
    }

    [Fact]
    public void ConsumeAndVoidConsume()
    {
        var points = Member2().GetProperty("points").GetInt32();
        var order = NewOrder();
        // 99.9 earns 99 points, the amount rounded down, and voidConsume takes those 99 back.
        Assert.Equal(points + 99, Ok("lpsvip/consume", $$"""{"cardNo":"8002","orderNo":"{{order}}","amount":99.9}""").GetProperty("points").GetInt32());
        Assert.Equal(points, Ok("lpsvip/voidConsume", $$"""{"orderNo":"{{order}}"}""").GetProperty("points").GetInt32());
    }

    [Fact]
    public void RedeemAndCancelRedeem()
    {
        var points = Member2().GetProperty("points").GetInt32();
        var body = $$"""{"cardNo":"8002","orderNo":"{{NewOrder()}}","points":50}""";
        Assert.Equal(points - 50, Ok("lpsvip/redeem", body).GetProperty("points").GetInt32());
        Assert.Equal(points, Ok("lpsvip/cancelRedeem", body).GetProperty("points").GetInt32());
    }

    [Fact]
    public void DiscountUsageAndCancel()
    {
        var data = Ok("lpsvip/discount", """{"cardNo":"8001","amount":100}""");
        // 12 off an amount of 100 leaves 88 to pay.
        Assert.Equal(12m, data.GetProperty("discountAmount").GetDecimal());
        Assert.Equal(88m, data.GetProperty("payAmount").GetDecimal());
        var body = $$"""{"cardNo":"8001","orderNo":"{{NewOrder()}}","discountAmount":12}""";
        // Data carries the server's own lower-case code field as well, "0" when accepted.
        Assert.Equal("0", Ok("lpsvip/usageDiscount", body).GetProperty("code").GetString());
        Assert.Equal("0", Ok("lpsvip/cancelDiscount", body).GetProperty("code").GetString());
    }

    [Fact]
    public void CouponVerifyQueryCancel()
    {
        var order = NewOrder();
        string Status() => Ok("umpvip/query", """{"cardNo":"8001"}""").GetProperty("coupons").EnumerateArray()
            .Single(c => c.GetProperty("couponNo").GetString() == "C001").GetProperty("status").GetString();
        // Verify ties C001 to this order, and cancelVerify must give the same order number to
        // release it.
        Ok("umpvip/verify", $$"""{"cardNo":"8001","couponNo":"C001","orderNo":"{{order}}"}""");
        Assert.Equal("used", Status());
        Ok("umpvip/cancelVerify", $$"""{"couponNo":"C001","orderNo":"{{order}}"}""");
        Assert.Equal("unused", Status());
    }

    [Fact]
    public void BadRequestsNeverReachTheServer()
    {
        Refused("请求参数为空", "lpsvip/payment", "");
        Refused("请求参数为空", "umpvip/verify", "");
        var order = NewOrder();
        // The extra field tip makes strict parsing fail even though every other field is valid, so
        // this order is never paid and the inquiry below finds no payment for it.
        Refused("请求参数解析失败", "lpsvip/payment", $$"""{"cardNo":"8002","password":"654321","orderNo":"{{order}}","amount":1,"tip":1}""");
        Refused("请求参数解析失败", "umpvip/query", "{cardNo");
        // The member server's refusal for an order with no payment on record carries this text.
        Refused("订单未支付", "lpsvip/inquiry", $$"""{"orderNo":"{{order}}"}""");
    }

    [Fact]
    public void ServerRefusalsAnswerItsMsg()
    {
        Refused("密码错误", "lpsvip/payment", $$"""{"cardNo":"8002","password":"000000","orderNo":"{{NewOrder()}}","amount":1}""");
        var order = NewOrder();
        // C002 is verified first so that the second verify meets a used coupon. It is released at
        // the end so the test can run again.
        Ok("umpvip/verify", $$"""{"cardNo":"8001","couponNo":"C002","orderNo":"{{order}}"}""");
        Refused("券已使用", "umpvip/verify", $$"""{"cardNo":"8001","couponNo":"C002","orderNo":"{{NewOrder()}}"}""");
        Ok("umpvip/cancelVerify", $$"""{"couponNo":"C002","orderNo":"{{order}}"}""");
    }
}
