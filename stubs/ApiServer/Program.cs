// Stand-in for the event API server, a PHP REST API at {BASE_URL}system/api/v1/users/ that can't
// be had here. Its state lives in memory, seeded from data.json beside it, and every answer is
// worked out from the request and that state. Answers are the envelope the app reads (state,
// data, error) with HTTP 200, even when they fail. No mail leaves this machine: each one is printed
// as "mail to EMAIL: code NNNNNN" and kept in the store's Outbox.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ApiServer
{
    public static class Program
    {
        private const string Api = "/system/api/v1/users/";
        /// <summary>
        /// Every known event's map request is answered with this same fixed picture, whatever the
        /// event.
        /// </summary>
        private static readonly byte[] MapPicture = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

        public static void Main(string[] args)
        {
            Build(args, ApiStore.Load(Path.Combine(AppContext.BaseDirectory, "data.json"))).Run();
        }

        public static WebApplication Build(string[] args, ApiStore store)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            // The app joins some paths with a doubled slash (App.API_url + "/news.php").
            app.Use((context, next) =>
            {
                // Collapses runs of slashes, so "/system/api/v1/users//news.php" is routed as
                // "/system/api/v1/users/news.php".
                context.Request.Path = new PathString(Regex.Replace(context.Request.Path.Value, "/{2,}", "/"));
                return next(context);
            });
            app.UseRouting();

            app.MapPost(Api + "login.php", (JsonObject body, HttpRequest request) =>
            {
                // The store is locked around this work, as ASP.NET Core can run requests at the
                // same time.
                lock (store)
                {
                    var user = store.FindByLogin(Text(body, "user_mobile_email_code"));
                    if (user == null)
                    {
                        return Fail(request, "This e-mail is not registered", "هذا البريد غير مسجل");
                    }
                    user.lastCode = store.SendMail(user.email);
                    return Success(new object[0]);
                }
            });

            app.MapPost(Api + "verification_code.php", (JsonObject body, HttpRequest request) =>
            {
                lock (store)
                {
                    string login = Text(body, "user_mobile_email_code").Trim();
                    var user = store.FindByLogin(login);
                    // An e-mail that is signing up: its code confirms it for register_new.php.
                    if (user == null && store.SignUpCodes.TryGetValue(login, out string code) && code == Text(body, "code"))
                    {
                        store.SignUpCodes.Remove(login);
                        store.ConfirmedEmails.Add(login);
                        return Success(new object[0]);
                    }
                    if (user == null || user.lastCode == "" || user.lastCode != Text(body, "code"))
                    {
                        return Fail(request, "The code is wrong", "الكود غير صحيح");
                    }
                    // Clearing the code makes each mailed code work for a single login.
                    user.lastCode = "";
                    user.firebase_token = Text(body, "firebase_token");
                    return Success(new[] { user });
                }
            });

            app.MapPost(Api + "register_ckeck_email.php", (JsonObject body, HttpRequest request) =>
            {
                lock (store)
                {
                    if (store.FindByEmail(Text(body, "email")) != null)
                    {
                        return Results.Json(new { state = "fail", checkCode = false, data = "", error = new[] { Message(request, "This e-mail is already registered", "هذا البريد مسجل بالفعل") } });
                    }
                    store.SignUpCodes[Text(body, "email").Trim()] = store.SendMail(Text(body, "email"));
                    return Results.Json(new { state = "success", checkCode = true, data = "", error = new string[0] });
                }
            });

            app.MapPost(Api + "register_new.php", (JsonObject body, HttpRequest request) =>
            {
                lock (store)
                {
                    if (Text(body, "email") == "" || store.FindByEmail(Text(body, "email")) != null)
                    {
                        return Fail(request, "This e-mail is already registered", "هذا البريد مسجل بالفعل");
                    }
                    if (!store.ConfirmedEmails.Remove(Text(body, "email").Trim()))
                    {
                        return Fail(request, "The code sent to this e-mail is not confirmed", "لم يتم تأكيد الكود المرسل إلى هذا البريد");
                    }
                    var user = new User
                    {
                        id = (store.Users.Select(u => int.Parse(u.id)).DefaultIfEmpty(0).Max() + 1).ToString(),
                        code = store.NewBadgeCode(),
                        email = Text(body, "email").Trim(),
                        mobile = Text(body, "mobile"),
                        f_name = Text(body, "f_name"),
                        l_name = Text(body, "l_name"),
                        country = Text(body, "country"),
                        city = Text(body, "city"),
                        gender = Text(body, "gender"),
                        birth_date = Date(Text(body, "birthday")),
                        visitor_type = Text(body, "user_type"),
                        school_name = Text(body, "school_name"),
                        education_type = Text(body, "education_type"),
                        grade = Text(body, "grade"),
                        is_studying_abroad = Text(body, "studying_abroad"),
                        studying_abroad_destination = Text(body, "desired_destination"),
                        studyField = Text(body, "study_field"),
                        postgraduate_looking_for = Text(body, "looking_for"),
                        hear_aboutus = Text(body, "hear_aboutus"),
                        american_type = Text(body, "english_exam_type"),
                        budget_EGP = Text(body, "budget_EGP"),
                        budget_dollars = Text(body, "budget_dollars"),
                        firebase_token = Text(body, "token")
                    };
                    user.name = (user.f_name + " " + user.l_name).Trim();
                    store.Users.Add(user);
                    return Success(new[] { user });
                }
            });

            app.MapGet(Api + "getProfile.php", (HttpRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(request.Headers["id"]);
                    return user == null ? Fail(request, "Unknown user", "مستخدم غير معروف") : Success(new[] { user });
                }
            });

            app.MapPost(Api + "edit_profile.php", (JsonObject body, HttpRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(Text(body, "id"));
                    if (user == null)
                    {
                        return Fail(request, "Unknown user", "مستخدم غير معروف");
                    }
                    var owner = store.FindByEmail(Text(body, "email"));
                    if (Text(body, "email") == "" || (owner != null && owner != user))
                    {
                        return Fail(request, "This e-mail is already registered", "هذا البريد مسجل بالفعل");
                    }
                    user.firebase_token = Text(body, "firebaseToken");
                    user.f_name = Text(body, "fName");
                    user.l_name = Text(body, "lName");
                    user.name = (user.f_name + " " + user.l_name).Trim();
                    user.email = Text(body, "email").Trim();
                    user.mobile = Text(body, "mobile");
                    user.country = Text(body, "currentCountry");
                    user.city = Text(body, "currentCity");
                    user.gender = Text(body, "gender");
                    user.birth_date = Date(Text(body, "birthDate"));
                    user.visitor_type = Text(body, "userType");
                    user.school_name = Text(body, "universityName");
                    user.education_type = Text(body, "educationType");
                    user.grade = Text(body, "currentGrade");
                    user.is_studying_abroad = Text(body, "study_in_abroad");
                    user.studying_abroad_destination = Text(body, "desiredCountry");
                    user.studyField = Text(body, "StudyFiled");
                    user.postgraduate_looking_for = Text(body, "lookingFor");
                    user.american_type = Text(body, "americanType");
                    user.budget_EGP = Text(body, "budget_egp");
                    user.budget_dollars = Text(body, "budget_usd");
                    if (Text(body, "image") != "")
                    {
                        // The random digits give each upload its own file name, and the URL is
                        // built from the request's scheme and host, so it points back at this
                        // server.
                        string file = "user" + user.id + "_" + store.NewCode() + ".jpg";
                        store.Uploads[file] = Convert.FromBase64String(Text(body, "image"));
                        user.image = $"{request.Scheme}://{request.Host}{Api}uploads/{file}";
                    }
                    return Success(new[] { user });
                }
            });

            app.MapPost(Api + "delete_account.php", (JsonObject body, HttpRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(Text(body, "id"));
                    if (user == null)
                    {
                        return Fail(request, "Unknown user", "مستخدم غير معروف");
                    }
                    store.Users.Remove(user);
                    return Success(new object[0]);
                }
            });

            app.MapGet(Api + "uploads/{file}", (string file) =>
            {
                lock (store)
                {
                    return store.Uploads.TryGetValue(file, out byte[] picture) ? Results.Bytes(picture, "image/jpeg") : Results.NotFound();
                }
            });

            app.MapGet(Api + "getEvents.php", (HttpRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(request.Headers["id"]);
                    var events = store.Events.Select(e =>
                    {
                        var item = new JsonObject();
                        // Only plain values are copied, so an event's lists (speakers, gallery and
                        // the rest) are left out of this summary.
                        foreach (var field in e.Where(f => f.Value is JsonValue))
                        {
                            item[field.Key] = field.Value.DeepClone();
                        }
                        // Without a known "id" header every event reads as not registered.
                        item["isRegistered"] = user != null && user.events.Contains((string)e["id"]);
                        return item;
                    });
                    return Success(events.ToList());
                }
            });

            app.MapPost(Api + "registerAtEvent.php", (JsonObject body, HttpRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(request.Headers["id"]);
                    var ev = store.FindEvent(Text(body, "eventId"));
                    if (user == null || ev == null)
                    {
                        return Fail(request, "Unknown event", "فعالية غير معروفة");
                    }
                    if (!user.events.Contains((string)ev["id"]))
                    {
                        user.events.Add((string)ev["id"]);
                        user.notifications.Add(new JsonObject
                        {
                            ["title"] = (string)ev["name"],
                            ["body"] = "You are registered. Show your badge at the entrance.",
                            ["date"] = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                        });
                    }
                    return Success(new[] { user });
                }
            });

            // Takes no body and always answers with the stored version number.
            app.MapPost(Api + "app_settings.php", () => Results.Json(new { state = "success", appVersionNum = store.AppVersionNum }));

            foreach (string list in new[] { "sponsors", "exhibitors", "news", "offers" })
            {
                app.MapGet(Api + list + ".php", (HttpRequest request) => EventList(store, request, list));
            }
            app.MapGet(Api + "speakers_list.php", (HttpRequest request) => EventList(store, request, "speakers"));

            app.MapGet(Api + "gallery.php", () =>
            {
                lock (store)
                {
                    return Success(store.Events.SelectMany(e => e["gallery"].AsArray()).Select(p => p.DeepClone()).ToList());
                }
            });

            app.MapGet(Api + "my_notification.php", (HttpRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindUser(request.Headers["id"]);
                    // The user's own notifications come newest first, then the shared ones.
                    var mine = user == null ? Enumerable.Empty<JsonObject>() : user.notifications.AsEnumerable().Reverse();
                    return Success(mine.Concat(store.Notifications).Select(n => n.DeepClone()).ToList());
                }
            });

            app.MapGet(Api + "about.php", () => Success(new[] { store.About.DeepClone() }));

            app.MapPost(Api + "rateApp.php", (JsonObject body, HttpRequest request) =>
            {
                lock (store)
                {
                    // A rate that is not a number stays 0 and so fails the 1 to 5 check.
                    int.TryParse(Text(body, "rate"), out int rate);
                    if (rate < 1 || rate > 5 || Text(body, "comment").Trim() == "")
                    {
                        return Fail(request, "Choose a rating and write a comment", "اختر التقييم واكتب تعليقك");
                    }
                    store.Ratings.Add(new Rating { UserId = Text(body, "user_id"), OrderId = Text(body, "order_id"), Rate = rate, Comment = Text(body, "comment") });
                    return Success(new object[0]);
                }
            });

            app.MapPost(Api + "sendVerificationCodeChangePasswordToEmail.php", (JsonObject body, HttpRequest request) =>
            {
                lock (store)
                {
                    var user = store.FindByEmail(Text(body, "email"));
                    if (user == null)
                    {
                        return Fail(request, "This e-mail is not registered", "هذا البريد غير مسجل");
                    }
                    user.lastCode = store.SendMail(user.email);
                    return Success(new object[0]);
                }
            });

            app.MapGet(Api + "calender.php", (string eventId) =>
            {
                lock (store)
                {
                    var ev = store.FindEvent(eventId);
                    if (ev == null)
                    {
                        return Results.NotFound();
                    }
                    var html = new StringBuilder($"<html><body><h1>{WebUtility.HtmlEncode((string)ev["name"])}</h1>");
                    // Talks are sorted on the date and time strings joined together, then grouped
                    // by date, so each day lists its talks in time order.
                    foreach (var day in ev["speakers"].AsArray().OrderBy(s => (string)s["date"] + (string)s["time"]).GroupBy(s => (string)s["date"]))
                    {
                        html.Append($"<h2>{day.Key}</h2><ul>");
                        foreach (var talk in day)
                        {
                            html.Append($"<li>{talk["time"]} {WebUtility.HtmlEncode((string)talk["name"])}: {WebUtility.HtmlEncode((string)talk["description"])}</li>");
                        }
                        html.Append("</ul>");
                    }
                    return Results.Content(html.Append("</body></html>").ToString(), "text/html");
                }
            });

            app.MapGet(Api + "assets/map{eventId}.png", (string eventId) =>
                store.FindEvent(eventId) == null ? Results.NotFound() : Results.Bytes(MapPicture, "image/png"));

            return app;
        }

        private static IResult EventList(ApiStore store, HttpRequest request, string list)
        {
            lock (store)
            {
                var ev = store.FindEvent(request.Query["event_id"]);
                if (ev == null)
                {
                    return Fail(request, "Unknown event", "فعالية غير معروفة");
                }
                return Success(ev[list].DeepClone());
            }
        }

        private static string Text(JsonObject body, string key)
        {
            return body[key]?.ToString() ?? "";
        }

        private static string Date(string value)
        {
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : value;
        }

        private static string Message(HttpRequest request, string english, string arabic)
        {
            return request.Headers["lang"] == "en" ? english : arabic;
        }

        private static IResult Success(object data)
        {
            return Results.Json(new { state = "success", data, error = new string[0] });
        }

        private static IResult Fail(HttpRequest request, string english, string arabic)
        {
            return Results.Json(new { state = "fail", data = new object[0], error = new[] { Message(request, english, arabic) } });
        }
    }
}
