#!/bin/sh
# Stand-in for the bundle's catalina.bat: runs Debian's Tomcat 10 (catalina.sh with the launcher's
# arguments) on the bundle's system/server, which the launcher passes as CATALINA_HOME, as
# CATALINA_BASE. JRE_HOME is dropped, so that Tomcat finds the machine's Java.
CATALINA_BASE=$(printf '%s' "$CATALINA_HOME" | tr '\\' /)
CATALINA_HOME=/usr/share/tomcat10
export CATALINA_BASE CATALINA_HOME
unset JRE_HOME
exec "$CATALINA_HOME/bin/catalina.sh" "$@"
