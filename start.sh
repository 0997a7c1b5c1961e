#!/usr/bin/env bash
# Builds the project, lays it out in run/ as the framework installs it (Server, Shared, Web) and
# serves the web application at http://127.0.0.1:$PORT/workflow/ until it is stopped (Ctrl+C).
set -e
cd "$(dirname "$0")"
port=${PORT:-8080}
dir=$PWD/run
export MONO_IOMAP=all
dotnet build ChangeManagement.slnx -v quiet -nologo
rm -rf "$dir"
mkdir -p "$dir/Server" "$dir/Shared/logicbaselib" "$dir/Web/bin"
cp stubs/ServerExtensions/bin/Debug/net48/* "$dir/Server/"
cp stubs/LogicBase.Core/bin/Debug/net48/LogicBase.Core.dll "$dir/Shared/logicbaselib/"
cp Default/*.asmx Default/*.aspx Default/Global.asax Default/web.config Default/*.Workflow "$dir/Web/"
# The project's own assemblies; LogicBase.Core comes from the shared folder, through the loader.
cp Generated.*/bin/Debug/net48/Generated.*.dll LogicBase.Framework.Loader/bin/Debug/net48/*.dll Default/bin/Debug/net48/Default.dll "$dir/Web/bin/"
cat > "$dir/nginx.conf" <<CONF
daemon off;
pid $dir/nginx.pid;
error_log $dir/nginx.log;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:$port;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME $dir/Web\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$((port + 1));
    }
  }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null' EXIT
mono "$dir/Server/ServerExtensions.exe" &
fastcgi-mono-server4 /applications=/workflow:"$dir/Web" /socket=tcp:127.0.0.1:$((port + 1)) /logfile="$dir/fastcgi.log" &
nginx -c "$dir/nginx.conf" &
echo "Serving http://127.0.0.1:$port/workflow/MyService.asmx"
wait
