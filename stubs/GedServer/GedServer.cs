// Stand-in for the document store ("GED") server, which is not to be had here: it answers the
// URLs that the add-ins call, from data.json beside it and the files uploaded to it.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace GedServer
{
    public class GedServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string token;
        private readonly JObject data;
        private readonly string store = Path.Combine(Path.GetTempPath(), "GedStore", Guid.NewGuid().ToString());
        private int lastDocument;
        private int lastPrestation;

        /// <summary>Stored documents, each with the fields it was uploaded with.</summary>
        public readonly List<JObject> Documents = new List<JObject>();
        /// <summary>Saved service entries, as savePrest posted them, with their Code.</summary>
        public readonly List<JObject> Prestations = new List<JObject>();

        public static void Main(string[] args)
        {
            GedServer server = new GedServer(args.Length > 0 ? args[0] : "http://localhost:8080/", args.Length > 1 ? args[1] : "");
            server.Start();
            Console.WriteLine("GedServer listening on " + string.Join(" ", server.listener.Prefixes));
            Thread.Sleep(Timeout.Infinite);
        }

        public GedServer(string prefix, string token)
        {
            this.token = token;
            listener.Prefixes.Add(prefix);
            data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")));
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            object answer;
            try
            {
                if ((context.Request.Headers["x-token"] ?? "") != token)
                {
                    response.StatusCode = 401;
                    answer = "wrong token";
                }
                else
                {
                    answer = Route(context.Request);
                    if (answer == null)
                    {
                        response.StatusCode = 404;
                        answer = "no such address";
                    }
                }
            }
            catch (Exception ex)
            {
                response.StatusCode = 500;
                answer = ex.Message;
            }
            string text = answer as string ?? JsonConvert.SerializeObject(answer);
            response.ContentType = (answer is string ? "text/plain" : "application/json") + "; charset=utf-8";
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        /// <summary>
        /// The answer to one request: a string is sent as plain text, anything else as JSON, null
        /// is "not found". Route names are matched ignoring case.
        /// </summary>
        private object Route(HttpListenerRequest request)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string route = string.Join("/", path.Take(3)).ToLowerInvariant();
            string arg = path.Length > 3 ? path[3] : "";
            if (path.Length == 3 && route.StartsWith("api/document/") && !new[] { "file", "search", "tree" }.Contains(path[2].ToLowerInvariant()))
            {
                // api/document/{uuid}: the replacement of a stored document.
                route = "api/document";
                arg = path[2];
            }
            NameValueCollection form = request.HttpMethod == "POST" && !request.ContentType.StartsWith("multipart/")
                ? HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd())
                : null;
            switch (route)
            {
                case "api/miridor/user":
                    return data["user"];
                case "api/miridor/affaire":
                    return Lookup("affaires", "aff_code", arg, r => (string)r["aff_name"]);
                case "api/miridor/contact":
                    return Lookup("contacts", "co_code", arg, FullName);
                case "api/miridor/tarif":
                    return Lookup("tarifs", "tar_code", arg, r => (string)r["tar_name"]);
                case "api/miridor/clients":
                    JObject affaire = Find("affaires", "aff_code", arg);
                    return affaire == null ? new JObject[0] : affaire["clients"].Select(c => Find("contacts", "co_code", (string)c)).ToArray();
                case "api/miridor/collabos":
                    return data["collabos"];
                case "api/miridor/methodestarifs":
                    return data["methodesTarifs"][arg] ?? new JArray();
                case "api/miridor/getdefaulttree":
                    return (string)data["defaultTrees"][path.Last()] ?? "";
                case "api/miridor/document":
                    return new JObject { ["idte_Code"] = FindDocument(arg)["idtecode"] };
                case "api/miridor/formexecpres":
                    return ExecPrest(form);
                case "api/miridor/saveprest":
                    JObject prestation = new JObject { ["Code"] = "P" + (++lastPrestation).ToString("0000") };
                    foreach (string key in form.Keys)
                    {
                        prestation[key] = form[key];
                    }
                    Prestations.Add(prestation);
                    return prestation;
                case "api/miridor/prestlines":
                    return Prestations.Where(p => Same(p["affCode"], form["affCode"]) && Same(p["coCode"], form["coCode"]) && Same(p["colCode"], form["colCode"]))
                        .Select(p => new JObject
                        {
                            ["Code"] = p["Code"], ["Affaire"] = p["affCode"], ["Client"] = p["coCode"], ["Date"] = p["preDate"],
                            ["à Facturer"] = p["preToBill"], ["Tarif"] = p["tarCode"], ["Urgent"] = p["preUrgent"],
                            ["Quantité"] = p["preQty"], ["Total"] = p["preAmount"], ["Memo"] = p["preMemo"]
                        }).ToArray();
                case "api/miridor/deleteprest":
                    Prestations.RemoveAll(p => (string)p["Code"] == form["preCode"]);
                    return new JObject();
                case "api/miridor/gethelp":
                    string address = request.Url.GetLeftPart(UriPartial.Authority) + "/help?coCode=" + form["coCode"] + "&coLg=" + form["coLg"] + "&guid=" + form["guid"] + "&page=" + form["page"];
                    return HttpUtility.UrlEncode(address);
                case "api/document":
                    return Upload(request, arg);
                case "api/document/file":
                    JObject document = FindDocument(arg);
                    return new JObject { ["url"] = HttpUtility.UrlEncode(Path.Combine(store, (string)document["document_uuid"], (string)document["filename"])) };
                case "api/document/search":
                    return Documents.Where(d => Matches(d["entity"], form["entity"]) && Matches(d["entity_id"], form["entity_id"])
                        && (Matches(d["filename"], form["fulltext"]) || Matches(d["comment"], form["fulltext"])));
                case "api/document/tree":
                    string type = path.Last();
                    return new JObject { ["tree"] = CountDocuments((JArray)data["trees"][type].DeepClone(), arg, type == "CO" ? "contact" : "affaire") };
            }
            return null;
        }

        private static string FullName(JToken contact)
        {
            return contact["co_last_name"] + " " + contact["co_first_name"];
        }

        private static bool Same(JToken value, string text)
        {
            return string.Equals((string)value, text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True when text is empty or value contains it, ignoring case.</summary>
        private static bool Matches(JToken value, string text)
        {
            return string.IsNullOrEmpty(text) || ((string)value ?? "").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private JObject Find(string list, string key, string code)
        {
            return data[list].Cast<JObject>().FirstOrDefault(r => Same(r[key], code));
        }

        private JObject FindDocument(string uuid)
        {
            return Documents.First(d => (string)d["document_uuid"] == uuid);
        }

        /// <summary>
        /// The records whose code or name contains the text, the one whose code is the text first.
        /// </summary>
        private IEnumerable<JObject> Lookup(string list, string key, string text, Func<JObject, string> name)
        {
            return data[list].Cast<JObject>()
                .Where(r => Matches(r[key], text) || Matches(name(r), text))
                .OrderBy(r => Same(r[key], text) ? 0 : 1);
        }

        /// <summary>
        /// Adds to each folder of the tree the number of stored documents of that case or contact
        /// filed in it.
        /// </summary>
        private JArray CountDocuments(JArray tree, string code, string entity)
        {
            foreach (JObject folder in tree)
            {
                folder["NbDoc"] = Documents.Count(d => Same(d["entity"], entity) && Same(d["entity_id"], code) && (string)d["idtecode"] == (string)folder["Code"]);
                if (folder["children"] != null)
                {
                    CountDocuments((JArray)folder["children"], code, entity);
                }
            }
            return tree;
        }

        /// <summary>
        /// Stores the multipart file with the fields of the query string: a new document, or, with
        /// _method=PUT to api/document/{uuid}, the next version of that one.
        /// </summary>
        private JObject Upload(HttpListenerRequest request, string uuid)
        {
            NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
            byte[] body;
            using (MemoryStream memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            // Latin-1 keeps one char per byte, so the indexes found in the text are byte offsets.
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            string boundary = "--" + request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1];
            int start = text.IndexOf("\r\n\r\n") + 4;
            int end = text.IndexOf("\r\n" + boundary, start);
            string header = Encoding.UTF8.GetString(body, 0, start);
            string filename = Regex.Match(header, "filename=\"([^\"]*)\"").Groups[1].Value;

            bool existing = fields["_method"] == "PUT" && uuid != "";
            JObject document = existing ? FindDocument(uuid) : new JObject
            {
                ["id"] = ++lastDocument,
                ["rootDocument"] = lastDocument,
                ["version"] = 0,
                ["document_uuid"] = Guid.NewGuid().ToString()
            };
            string folder = Path.Combine(store, (string)document["document_uuid"]);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
            using (FileStream file = File.Create(Path.Combine(folder, filename)))
            {
                file.Write(body, start, end - start);
            }

            foreach (string key in new[] { "entity", "entity_id", "comment", "id_folder", "idtecode", "ntttcode", "id_public" })
            {
                document[key] = fields[key] ?? "";
            }
            document["filename"] = filename;
            document["fileType"] = MimeType(Path.GetExtension(filename));
            document["size"] = end - start;
            document["version"] = (int)document["version"] + 1;
            document["created_at"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            if (!existing)
            {
                Documents.Add(document);
            }
            return new JObject { ["existing"] = existing, ["document_uuid"] = document["document_uuid"] };
        }

        private static string MimeType(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".pdf": return "application/pdf";
                case ".docx": return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                case ".xlsx": return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                case ".pptx": return "application/vnd.openxmlformats-officedocument.presentationml.presentation";
                default: return "application/octet-stream";
            }
        }

        /// <summary>
        /// Recalculates a service entry from the form's fields: the client defaults to the case's
        /// first one, a new tariff brings its name, unit and price, and the amount is price times
        /// quantity unless the amount itself was changed. Every field comes back as a string.
        /// </summary>
        private JObject ExecPrest(NameValueCollection form)
        {
            JObject affaire = Find("affaires", "aff_code", form["affCode"]);
            string coCode = form["coCode"];
            if (string.IsNullOrEmpty(coCode) && affaire != null && affaire["clients"].Any())
            {
                coCode = (string)affaire["clients"][0];
            }
            JObject client = Find("contacts", "co_code", coCode);
            JObject tarif = Find("tarifs", "tar_code", form["tarCode"]);
            string price = form["preTarif"];
            if (form["itemChanged"] == "tar_Code" || string.IsNullOrEmpty(price))
            {
                price = tarif == null ? "0" : (string)tarif["price"];
            }
            decimal quantity = Number(form["preQty"]);
            decimal amount = form["itemChanged"] == "pre_Amount" ? Number(form["preAmount"]) : Number(price) * quantity;
            return new JObject
            {
                ["sys_Dep"] = form["sysDep"] ?? "",
                ["sys_Year"] = form["sysYear"] ?? "",
                ["aff_Code"] = form["affCode"] ?? "",
                ["co_code"] = coCode ?? "",
                ["co_Full"] = client == null ? "" : FullName(client),
                ["col_Code"] = form["colCode"] ?? "",
                ["pre_Date"] = form["preDate"] ?? "",
                ["tar_Code"] = tarif == null ? form["tarCode"] ?? "" : (string)tarif["tar_code"],
                ["tar_Name"] = tarif == null ? "" : (string)tarif["tar_name"],
                ["tar_Unit"] = tarif == null ? "" : (string)tarif["tar_unit"],
                ["pre_Method_Tarif"] = form["MethodTarif"] ?? "",
                ["pre_Method_Tarif_Lock"] = "0",
                ["pre_Tarif"] = Number(price).ToString(CultureInfo.InvariantCulture),
                ["pre_Urgent"] = form["preUrgent"] ?? "N",
                ["pre_Qty"] = quantity.ToString(CultureInfo.InvariantCulture),
                ["pre_Amount"] = amount.ToString(CultureInfo.InvariantCulture),
                ["pre_Memo"] = form["preMemo"] ?? "",
                ["pre_to_Bill"] = form["preToBill"] ?? "N"
            };
        }

        /// <summary>A number with "." as decimal point; empty or unreadable is 0.</summary>
        private static decimal Number(string text)
        {
            decimal value;
            return decimal.TryParse(text ?? "", NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
