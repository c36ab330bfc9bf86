/*
 * Visits each saved target listing in the embedded WebView2 browser, reads its detail page into a
 * Lead, and adds new leads to the result set while dropping duplicates. GetDetail drives the loop:
 * it copies Session.Targets, maps each target to a Lead with Mapster, navigates to it, and hands
 * the lead to the local ScrapeLead function, which reads each field through an element path
 * returned by App.ProsesCode. A URL is removed from Session.Targets when its lead is stored or
 * rejected for a missing container or a duplicate. A shared step counter records how far the work
 * got, for the error log.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Newtonsoft.Json;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmAutovitRo : FrmWithCallBack
    {
        /// <summary>
        /// After the loop ends normally it stops scraping, saves the session, waits for stored rows
        /// to reach Progres 2, and sends the browser back to the last visited URL.
        /// </summary>
        private async Task GetDetail()
        {
            // The local function captures step, so values set inside ScrapeLead appear in the
            // catch message. An exception thrown inside ScrapeLead leaves through the await in the
            // loop and ends the whole run there.
            var step = 0;
            Session.LastProcess = "";
            // Stays empty when there are no targets, which skips the final navigation back.
            var lastUrl = "";

            // Returns false when the lead is skipped: no container, empty href, or duplicate.
            // Returns true otherwise, including when ExtId ends up empty and nothing is stored.
            async Task<bool> ScrapeLead(Lead lead)
            {
                step = 5;
                // Cleared so that any ExtId copied from the target by Adapt cannot survive; ExtId
                // is then set only from the href or the fallback further down.
                lead.ExtId = null;
                lead.Category = Session.Category;

                step = 6;
                if (IsDevelopment)
                    App.IsiListKode(ToolId, 301, "", "");
                // Each field below follows the same pattern: a path from App.ProsesCode, with a
                // null or empty result replaced by a fixed default.
                var containerPath = App.ProsesCode(ToolId, "");
                if (containerPath.IsNullOrEmpty())
                    containerPath = "";

                // Waits up to 30000 ms for the container. On null the URL is dropped from
                // Session.Targets, so it is not visited again in later runs.
                var container = await WebView2Helper.WaitElementSafe(Driver, containerPath, true, 30000);
                if (container == null)
                {
                    Session.Targets.RemoveAll(x => x.Url == lead.Url);
                    return false;
                }

                await container.EvaluateFunctionAsync("");

                step = 7;
                if (IsDevelopment)
                    App.IsiListKode(ToolId, 301, "", "넫넪넪녵");
                var namePath = App.ProsesCode(ToolId, "");
                if (namePath.IsNullOrEmpty())
                    namePath = "";

                // Searched inside the container. With no match, Name keeps the value mapped from
                // the target.
                var nameElements = await container.XPathAsync(namePath);
                if (nameElements.Length > 0)
                    lead.Name = await nameElements.First().EvaluateFunctionAsync<string>("", nameElements.First());

                if (IsDevelopment)
                    App.IsiListKode(ToolId, 301, "㏃㏡㏰㏀㏡㏰㏥㏭㏨㏛㏑㏶㏨", "");
                var idPath = App.ProsesCode(ToolId, "");
                if (idPath.IsNullOrEmpty())
                    idPath = "";

                var idElements = await container.XPathAsync(idPath);
                if (idElements.Length > 0)
                {
                    // Reads the element's href DOM property, which the browser returns as a
                    // resolved URL.
                    var idText = await idElements.First().EvaluateFunctionAsync<string>(@"function () {
                                            return this.href;
                                        }", idElements.First());
                    // An empty href aborts this lead without removing its URL from
                    // Session.Targets.
                    if (string.IsNullOrEmpty(idText))
                        return false;

                    // ExtId becomes the third slash-separated piece, cut at the first occurrence
                    // of a further separator.
                    var idParts = idText.Split('/');
                    if (idParts.Length > 2)
                    {
                        lead.ExtId = idParts[2];
                        lead.ExtId = lead.ExtId.Split("", StringSplitOptions.None).First();

                        // A lead whose ExtId already exists in Result.Datas is logged as a
                        // duplicate and its URL is removed.
                        var duplicate = Result.Datas.FirstOrDefault(x => x.ExtId == lead.ExtId);
                        if (duplicate != null)
                        {
                            AddLog(string.Format("", step, lead.Url, BaseConfig<TranslationStrings>.Current.DuplicateData), "啀啧啯啦", true);
                            Session.Targets.RemoveAll(x => x.Url == lead.Url);
                            return false;
                        }
                    }
                }

                step = 9;
                if (IsDevelopment)
                    App.IsiListKode(ToolId, 301, "", "");
                var photoPath = App.ProsesCode(ToolId, "");
                if (photoPath.IsNullOrEmpty())
                    photoPath = "";

                var photoElements = await container.XPathAsync(photoPath);
                if (photoElements.Length > 0)
                    lead.Photo = await photoElements[0].EvaluateFunctionAsync<string>("ڦۣ۾۽ۣڦۭڰڱڠ", photoElements[0]);

                step = 11;
                if (IsDevelopment)
                    App.IsiListKode(ToolId, 301, "", "ꬉꬉꭂꭏꭐꭽꭅꭉꭈꭒꭇꭏꭈꭕꬎꭦꭂꭇꭒꭇꬋꭒꭃꭕꭒꭏꭂꬊꬁꭁꭉꭉꭁꭊꭃꬋꭋꭇꭖꬋꭅꭉꭈꭒꭇꭏꭈꭃꭔꬁ\uAB0Fꭻꬉꭖꭔꭃꭅꭃꭂꭏꭈꭁꬋꭕꭏꭄꭊꭏꭈꭁ\uAB1C\uAB1Cꭇ");
                var addressPath = App.ProsesCode(ToolId, "");
                if (addressPath.IsNullOrEmpty())
                    addressPath = "";

                // Unlike the other lookups, this one searches the whole page through Driver rather
                // than the container.
                var addressElement = await WebView2Helper.FindElementSafe(Driver, addressPath, true);
                if (addressElement != null)
                {
                    // Tries innerText, then outerText, then innerHTML, each with newlines removed,
                    // and returns the first non-empty one; textContent is the last resort.
                    var addressText = await addressElement.EvaluateFunctionAsync<string>(@"function () {
                                            const element = this;

                                            let text = element.innerText.replace(/\n/g, '');
                                            if (text.length > 0)
                                                return text;

                                            text = element.outerText.replace(/\n/g, '');
                                            if (text.length > 0)
                                                return text;

                                            text = element.innerHTML.replace(/\n/g, '');
                                            if (text.length > 0)
                                                return text;

                                            return element.textContent;
                                        }", addressElement);

                    lead.Address = addressText;
                    // City and Postal come from the last piece of the address. Postal keeps only
                    // its digit characters.
                    var lastPart = addressText.Split("ᐢᐯᐢ", StringSplitOptions.None).Last();
                    lead.City = lastPart.Split("叴", StringSplitOptions.None).First().Split("ꠉ", StringSplitOptions.None).Last();
                    var postalPart = lastPart.Split("浃", StringSplitOptions.None).First().Split("쭍", StringSplitOptions.None).First();
                    lead.Postal = string.Concat(postalPart.Where(char.IsDigit));
                    lead.Country = "Ⓕ⒆⒄⒈⒇⒀⒈";
                }

                step = 11;
                if (IsDevelopment)
                    App.IsiListKode(ToolId, 301, "", "");
                var address2Path = App.ProsesCode(ToolId, "");
                if (address2Path.IsNullOrEmpty())
                    address2Path = "";

                // Runs after the first address lookup. When found, it overwrites Address, City,
                // Postal and Country; here Postal is not filtered to digits.
                var address2Element = await WebView2Helper.FindElementSafe(Driver, address2Path, true);
                if (address2Element != null)
                {
                    var parsedAddress = await address2Element.EvaluateFunctionAsync<string>(@"function() { return this.innerText; }", address2Element);

                    lead.Address = parsedAddress;
                    var lastPart = parsedAddress.Split("斶斻斶", StringSplitOptions.None).Last();
                    lead.City = lastPart.Split("궙", StringSplitOptions.None).First().Split("\uD936", StringSplitOptions.None).Last();
                    lead.Postal = lastPart.Split("霗", StringSplitOptions.None).First().Split("綆", StringSplitOptions.None).First();
                    lead.Country = "Ⓕ⒆⒄⒈⒇⒀⒈";
                }

                step = 12;
                if (IsDevelopment)
                    App.IsiListKode(ToolId, 301, "", "");
                var scrollPath = App.ProsesCode(ToolId, "");
                if (scrollPath.IsNullOrEmpty())
                    scrollPath = "";

                // Scrolls the last match to its bottom. The five-second delay that follows gives
                // the page time after scrolling before the phone lookup runs.
                var scrollElements = await container.XPathAsync(scrollPath);
                if (scrollElements.Length > 0)
                {
                    await scrollElements.Last().EvaluateFunctionAsync(@"function() {
                                            const element = this;
                                            element.scrollTop = element.scrollHeight;
                                            element.scroll({ left: 0, top: element.scrollHeight, behavior: 'smooth' });
                                        }");
                }

                await Task.Delay(5000);
                if (IsDevelopment)
                    App.IsiListKode(ToolId, 301, "", "");
                var phonePath = App.ProsesCode(ToolId, "⋕⋷⋦⋖⋷⋦⋳⋻⋾⋍⋂⋺⋽⋼⋷");
                if (phonePath.IsNullOrEmpty())
                    phonePath = "";

                var phoneElements = await container.XPathAsync(phonePath);
                if (phoneElements.Length > 0)
                {
                    var phoneElement = phoneElements.First();
                    lead.Phone = await phoneElement.EvaluateFunctionAsync<string>(@"function () {
                                            const element = this;

                                            let text = element.innerText.replace(/\n/g, '');
                                            if (text.length > 0)
                                                return text;

                                            text = element.outerText.replace(/\n/g, '');
                                            if (text.length > 0)
                                                return text;

                                            text = element.innerHTML.replace(/\n/g, '');
                                            if (text.length > 0)
                                                return text;

                                            return element.textContent;
                                        }", phoneElement);

                    if (!string.IsNullOrEmpty(lead.Phone))
                    {
                        // Cleans the raw text with ExtractNumber and two prefix or substring
                        // replacements, then formats it with the configured phone format and
                        // initial filter.
                        lead.Phone = lead.Phone.ExtractNumber();
                        if (lead.Phone.StartsWith("ᙁᙅ"))
                            lead.Phone = lead.Phone.ReplaceFirst("傤傠", "");
                        if (lead.Phone.Contains("酜"))
                            lead.Phone = lead.Phone.ReplaceFirst("풹", "");
                    }

                    if (!string.IsNullOrEmpty(lead.Phone))
                        lead.Phone = StringHelper.FormatPhone(lead.Phone, Session.Config.PhoneFormat, Session.Config.FilterPhoneInitial);
                }

                // A second phone is read only when the phone path matched at least two elements.
                if (phoneElements.Length > 1)
                {
                    var phone2Element = phoneElements[1];
                    // For an element whose tag is tel, this returns the concatenation of
                    // innerText, innerHTML and outerHTML; otherwise it returns textContent.
                    lead.Phone2 = await phone2Element.EvaluateFunctionAsync<string>(@"function () {
                                            const element = this;
                                            if ('tel' == element.tagName.toLowerCase())
                                                return element.innerText + element.innerHTML + element.outerHTML;
                                            return element.textContent;
                                        }", phone2Element);

                    if (!string.IsNullOrEmpty(lead.Phone2))
                    {
                        lead.Phone2 = lead.Phone2.ExtractNumber();
                        if (lead.Phone2.StartsWith("悋悏"))
                            lead.Phone2 = lead.Phone2.ReplaceFirst("䫾䫺", "");
                        if (lead.Phone2.Contains("䯇"))
                            lead.Phone2 = lead.Phone2.ReplaceFirst("\u09D5", "");
                    }

                    if (!string.IsNullOrEmpty(lead.Phone2))
                        lead.Phone2 = StringHelper.FormatPhone(lead.Phone2, Session.Config.PhoneFormat, Session.Config.FilterPhoneInitial);
                }

                // Equal numbers collapse to one. When Phone is empty, Phone2 is promoted: Phone
                // null and Phone2 "X" end as Phone "X" and Phone2 null.
                if (lead.Phone2 == lead.Phone)
                    lead.Phone2 = null;

                if (lead.Phone.IsNullOrEmpty())
                {
                    lead.Phone = lead.Phone2;
                    lead.Phone2 = null;
                }

                // A lead without an ExtId from the href is keyed by its phone, then by its name,
                // and otherwise by a fixed value.
                if (string.IsNullOrEmpty(lead.ExtId))
                    if (!string.IsNullOrEmpty(lead.Phone))
                        lead.ExtId = lead.Phone;
                    else if (!string.IsNullOrEmpty(lead.Name))
                        lead.ExtId = lead.Name;
                    else
                        lead.ExtId = "";

                // This second duplicate check covers leads whose ExtId came from the phone or name
                // fallback.
                if (!string.IsNullOrEmpty(lead.ExtId))
                {
                    var duplicate = Result.Datas.FirstOrDefault(x => x.ExtId == lead.ExtId);
                    if (duplicate != null)
                    {
                        AddLog(string.Format("", step, lead.Url, BaseConfig<TranslationStrings>.Current.DuplicateData), "\u0530ԗԟԖ", true);
                        Session.Targets.RemoveAll(x => x.Url == lead.Url);
                        return false;
                    }
                }

                step = 16;
                if (!string.IsNullOrEmpty(lead.ExtId))
                {
                    // A stored lead leaves Session.Targets and enters Result, so the saved session
                    // no longer holds its URL.
                    step = 19;
                    Session.Targets.RemoveAll(x => x.Url == lead.Url);
                    Result.AddData(lead);

                    // Results receives a TabResult with fixed numeric values, not data from the
                    // lead.
                    var tabRes = new TabResult()
                    {
                        Name = 250,
                        Phone = 150,
                        City = 170,
                        Postal = 170,
                        Address = 100,
                    };

                    // Invoke runs the grid update on the form's UI thread, since this code
                    // continues after awaits.
                    this.Invoke(new Action(() =>
                    {
                        Results.AddData(tabRes);
                    }));

                    Session.LastUpdate = DateTime.Now;
                    // The session is saved and the result count reported after every stored lead,
                    // not only at the end.
                    SaveSession(false);
                    FrmMenu.LogResultCount(Account, Result.Datas.Count.ToString());
                }

                step = 17;
                // Counts every lead that gets this far, stored or not. Leads rejected earlier by
                // return false never advance the bar, so it can finish below Progres.Maximum.
                this.Invoke(new Action(() =>
                {
                    Progres.Value += 1;
                }));

                step = 18;
                // In debug mode the whole lead is logged as JSON.
                if (Session.IsDebug)
                    AddLog(JsonConvert.SerializeObject(lead), "姺姝姕姜", true);

                return true;
            }

            try
            {
                step = 1;
                var index = 0;
                // total is fixed before the loop, so the log shows index out of the original count
                // even as Session.Targets shrinks.
                var total = Session.Targets.Count;
                this.Invoke(new Action(() =>
                {
                    Progres.Maximum = total;
                }));

                step = 2;
                // Iterates over a copy because ScrapeLead removes items from Session.Targets.
                // Modifying a List during its own foreach would throw InvalidOperationException.
                var targets = Session.Targets.ToList();
                foreach (var target in targets)
                {
                    // Stopping returns at once, which skips the completion block: no StopScrape,
                    // no final save.
                    if (!Session.IsProcessing)
                        return;

                    step = 3;
                    // Adapt maps the target into a new Lead, so target fields such as Url and Name
                    // carry over.
                    var lead = target.Adapt<Lead>();
                    index++;
                    lastUrl = lead.Url;

                    AddLog(string.Format("", BaseConfig<TranslationStrings>.Current.GetDetail, index, total, lead.Name), "碹碞碖碟", true);
                    await Browser.NavigateAndWaitAsync(lead.Url, 30000);

                    if (!Session.IsProcessing)
                        return;

                    // Returns only when the scrape succeeded and processing has since stopped. A
                    // false result still falls through to the wait below.
                    if (await ScrapeLead(lead) && !Session.IsProcessing)
                        return;

                    step = 19;
                    // The wait is in seconds, drawn between IntervalDetailMin and
                    // IntervalDetailMax. For example, a draw of 5 becomes a 5000 ms delay.
                    var wait = new RandomGenerator().RandomNumber(Session.Config.IntervalDetailMin, Session.Config.IntervalDetailMax);
                    ShowWaiting(wait);
                    await Task.Delay(wait * 1000);
                }

                step = 20;
                StopScrape();
                timerSaveSetting.Enabled = false;
                // LastProcess is cleared again once all targets have been handled.
                Session.LastProcess = "";
                Session.LastUpdate = DateTime.Now;
                SaveSession(false);

                step = 21;
                // Polls 10000 / 100 = 100 times at 100 ms each, about ten seconds at most. It
                // exits early once no stored row has Progres below 2.
                var timeout = 10000;
                for (var i = 0; i < timeout / 100; i++)
                {
                    if (Result.Datas.Count(x => x.Progres < 2) == 0)
                        break;

                    await Task.Delay(100);
                }

                step = 22;
                if (!lastUrl.IsNullOrEmpty())
                    Browser.WebView.CoreWebView2.Navigate(lastUrl);
                // A token in the translated Completed text is replaced with ToolName before it is
                // logged and shown.
                var message = BaseConfig<TranslationStrings>.Current.Completed.Replace("༷༘༣༣༠༂༭༡༩༱", ToolName);
                AddLog(message, "", true);
                ShowSuccessDialog(message, true);
            }
            catch (Exception ex)
            {
                // Logs the step reached and the exception message. The run then ends without
                // StopScrape or a final SaveSession.
                AddLog(string.Format("", step, ex.Message), "㍡㍖㍖㍋㍖", true);
            }
        }
    }
}
