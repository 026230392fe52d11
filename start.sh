#!/usr/bin/env bash
# Builds the sample web application, creates its database from App_Data/Schema.sql when it is missing and serves it
# on http://127.0.0.1:PORT/ (PORT: the first argument, else $PORT, else 8080) through fastcgi-mono-server4 behind
# nginx, on PORT+1, until it is stopped (Ctrl+C); then it stops both.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
app=$root/NoBrainer.Sample
port=${1:-${PORT:-8080}}
dotnet build "$app/NoBrainer.Sample.csproj"
[ -f "$app/App_Data/NoBrainer.sqlite" ] || sqlite3 "$app/App_Data/NoBrainer.sqlite" < "$app/App_Data/Schema.sql"
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run/client; fastcgi_temp_path $run/fastcgi; proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi; scgi_temp_path $run/scgi;
  server {
    listen 127.0.0.1:$port;
    root $app;
    location / {
      fastcgi_pass 127.0.0.1:$((port + 1));
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
fastcgi-mono-server4 /applications=/:"$app" /socket=tcp:127.0.0.1:$((port + 1)) & pids+=($!)
nginx -c "$run/nginx.conf" & pids+=($!)
echo "Serving http://127.0.0.1:$port/Views/StaticPage/Default.aspx (Ctrl+C stops)"
wait -n
