/*
 * Calls the static RalbeVikWebAPI helpers and BaseService directly against the test API server. It
 * covers the site AD check, preset login suffixes, SDK login info and phone binding with a
 * verification code. It also covers how failures are reported: a non-200 reply gives null, a
 * failed download throws to the caller and an unreachable server throws RalbeVikNetworkException.
 * Several tests change Properties.Settings.Default before calling, because the tests expect the
 * helpers to take the message language and server address from it.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SydaTia.Models.Request;
using SydaTia.Models.Response;
using SydaTia.Service;
using Xunit;

namespace SydaTia.Tests
{
    public class WebApiTests : ApiServerTestBase
    {
        [Fact]
        public void SiteADCheckGivesTheMessageInTheUILanguage()
        {
            string message;
            Assert.True(RalbeVikWebAPI.CheckSiteSupportADLogin("demo", out message));
            // Success carries an empty message rather than null.
            Assert.Equal(string.Empty, message);

            Assert.False(RalbeVikWebAPI.CheckSiteSupportADLogin("other", out message));
            Assert.Equal("This site does not support AD login.", message);

            // The message follows this setting at the time of the call, so the same refusal now
            // comes back in Chinese.
            Properties.Settings.Default.Culture = "zh-cn";
            Assert.False(RalbeVikWebAPI.CheckSiteSupportADLogin("other", out message));
            Assert.Equal("该站点不支持AD登录。", message);
        }

        [Fact]
        public void SiteADCheckWithoutAReplyGivesAnEmptyMessage()
        {
            // Points at a path with no endpoint, so no usable reply comes back. The check then
            // returns false with an empty message instead of the refusal text.
            Properties.Settings.Default.ServerUrl = ServerUrl + "/missing";
            string message;
            Assert.False(RalbeVikWebAPI.CheckSiteSupportADLogin("demo", out message));
            Assert.Equal(string.Empty, message);
        }

        [Fact]
        public void ADSuffixesStartWithAtAndDropEmptyOnes()
        {
            // Each suffix is expected to start with @, and a site with none gives an empty list
            // rather than null.
            Assert.Equal(new[] { "@corp.example", "@mail.example" }, RalbeVikWebAPI.GetPresetADLoginNameSuffix("demo"));
            Assert.Empty(RalbeVikWebAPI.GetPresetADLoginNameSuffix("other"));
        }

        [Fact]
        public void SdkLoginInfoComesWithThePasswordDecrypted()
        {
            SdkLoginInfoModel info = RalbeVikWebAPI.GetSdkLoginInfo("demo", "1", "alice@demo", "0", "token", true);
            // The password comes back decrypted in LoginPswd, and an unknown site gives null.
            Assert.Equal("sdk-secret-2", info.LoginPswd);
            Assert.Null(RalbeVikWebAPI.GetSdkLoginInfo("other", "1", "alice@demo", "0", "token", true));
        }

        [Fact]
        public void PhoneIsBoundAfterTheRightVerificationCode()
        {
            Assert.False(RalbeVikWebAPI.GetUserByMobilePhoneNumber("US", "5550100"));

            // The code is read from what the send writes to standard output. That output is
            // redirected to a StringWriter and restored in finally, even if the call throws.
            var console = new StringWriter();
            TextWriter standardOut = Console.Out;
            Console.SetOut(console);
            string codeId;
            try
            {
                Assert.True(RalbeVikWebAPI.SendVerificationCode("US", "5550100", out codeId));
            }
            finally
            {
                Console.SetOut(standardOut);
            }

            string code = Regex.Match(console.ToString(), @"verification code (\d{6})").Groups[1].Value;
            // Any six-digit value other than the real code serves as the wrong one; 000001 is used
            // only when the real code is 000000.
            string wrongCode = code == "000000" ? "000001" : "000000";
            Assert.False(RalbeVikWebAPI.VerifyTheVerificationCode(codeId, wrongCode));
            // A wrong attempt does not use up the code: the right one still verifies afterwards.
            Assert.True(RalbeVikWebAPI.VerifyTheVerificationCode(codeId, code));

            // Binding needs the account's password. Once it succeeds, the phone lookup that failed
            // at the start returns true.
            Assert.False(RalbeVikWebAPI.BindMobilePhoneNumber("bob@demo", "wrong", "US", "5550100"));
            Assert.True(RalbeVikWebAPI.BindMobilePhoneNumber("bob@demo", "bob-pass", "US", "5550100"));
            Assert.True(RalbeVikWebAPI.GetUserByMobilePhoneNumber("US", "5550100"));
        }

        [Fact]
        public void LeftTimeOfAnUnknownMeetingIsMinusOne()
        {
            int leftSeconds;
            Assert.False(RalbeVikWebAPI.GetConcurrentMeetingLeftTime("999", out leftSeconds));
            // -1 shows that no left time was read.
            Assert.Equal(-1, leftSeconds);
        }

        [Fact]
        public void CountryListComesByGet()
        {
            Assert.Equal(3, RalbeVikWebAPI.GetSmsSupportedCountryList().Count);
        }

        [Fact]
        public void DialZeroIsNeededOutsideTheLocalPrefixes()
        {
            // Only the second number is expected to need a leading zero for the same first
            // argument.
            Assert.False(RalbeVikWebAPI.CheckCellPhoneNumberNeedDialZero("1", "01012345678"));
            Assert.True(RalbeVikWebAPI.CheckCellPhoneNumberNeedDialZero("1", "13912345678"));
        }

        [Fact]
        public void ANon200ReplyGivesNull()
        {
            using (var service = new BaseService<SimpleResult>("appapi/noSuchCall"))
            {
                // An unknown endpoint makes PostData return null rather than throw.
                Assert.Null(service.PostData(new CheckSiteSupportADRequestModel()));
            }
        }

        [Fact]
        public async Task AFailedDownloadReachesTheCaller()
        {
            using (var service = new BaseService<SimpleResult>("appapi/noSuchCall"))
            {
                // Unlike PostData, Download lets the failure through as InvalidOperationException,
                // and ThrowsAsync checks for that exact type.
                await Assert.ThrowsAsync<InvalidOperationException>(() => service.Download(ServerUrl + "/missing", null, new MemoryStream(), CancellationToken.None));
            }
        }

        [Fact]
        public void AnUnreachableServerGivesANetworkException()
        {
            // Nothing is expected to listen on port 1 of the loopback address, so the connection
            // fails and PostData reports it as RalbeVikNetworkException.
            Properties.Settings.Default.ServerUrl = "http://127.0.0.1:1";
            using (var service = new BaseService<SimpleResult>("appapi/checkSiteSignAD"))
            {
                Assert.Throws<RalbeVikNetworkException>(() => service.PostData(new CheckSiteSupportADRequestModel()));
            }
        }
    }
}
